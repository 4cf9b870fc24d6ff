/*
 * Pairs a member's reflection info and Type with whether that member is a field.
 */
namespace LitJson
{
    using System;
    using System.Reflection;

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }
}
