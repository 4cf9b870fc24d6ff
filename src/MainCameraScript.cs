/*
 * Keeps a camera a fixed height above its player. On request it resizes the camera's screen
 * viewport from a 1920×1080 layout scaled to the real screen. Single player gets one centred
 * strip, and multiplayer gets two side-by-side strips, chosen by currentCameraType.
 */
using UnityEngine;

public class MainCameraScript : MonoBehaviour
{
	
	public enum CameraType
	{
		Player1Camera,
		Player2Camera
	}
	
	public CameraType currentCameraType;
	
	public PlayerScript currentPlayer;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only y follows the player; x stays put, and z is pinned at -10 so the camera sits in
		// front of the 2D scene.
		transform.position = new Vector3 (transform.position.x, currentPlayer.transform.position.y + 4.9f, -10);
	}
	
	public void enableSinglePlayer ()
	{
		float offsetX;
		float offsetY;
		float adaptX;
		float adaptY;
		// On a 1280-wide screen the factor is 0.667, giving a strip that starts at x 413 and is
		// 427 pixels wide.
		float screenWidth = Screen.width / 1920.0f;
		float screenHeight = Screen.height / (1080.0f * 1.0f);
		offsetX = 620.0f * screenWidth;
		offsetY = 0.0f;
		adaptX = 640.0f * screenWidth;
		adaptY = 1080.0f * screenHeight;
		if (currentCameraType == CameraType.Player1Camera) {
            GetComponent<Camera>().pixelRect = new Rect(offsetX, offsetY, adaptX, Screen.height);
		}
		
	}
	
	public void enableMultiPlayer ()
	{
		float offsetX;
		float offsetY;
		float adaptX;
		float adaptY;
		float screenWidth = Screen.width / 1920.0f;
		float screenHeight = Screen.height / (1080.0f * 1.0f);
		// On a 1920-wide screen, player 1 covers x 320–960 and player 2 covers x 980–1575.
		if (currentCameraType == CameraType.Player1Camera) {
			offsetX = 320.0f * screenWidth;
			offsetY = 0.0f;
			adaptX = 640.0f * screenWidth;
			adaptY = Screen.height;
            GetComponent<Camera>().pixelRect = new Rect(offsetX, offsetY, adaptX, adaptY);
		} else if (currentCameraType == CameraType.Player2Camera) {
			offsetX = 980.0f * screenWidth;
			offsetY = 0.0f;
			adaptX = 595.0f * screenWidth;
			adaptY = Screen.height;
            GetComponent<Camera>().pixelRect = new Rect(offsetX, offsetY, adaptX, adaptY);
		}
	}
}
