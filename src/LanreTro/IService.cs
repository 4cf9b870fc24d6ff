/*
 * Declares a disposable service whose methods are called by name, with any arguments.
 */
namespace LanreTro {
	public interface IService : System.IDisposable {
		void Call(string methodName, params object[] args);
	}
}
