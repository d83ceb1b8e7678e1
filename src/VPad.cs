using UnityEngine;

public class VPad : tk2dUIBaseItemControl {
	// If true, the handle and the values return to the center when the touch ends
	public bool resetPos = true;

	// If false, the joystick only works along y-axis
	public bool enableX = true;

	// The directional handle that is moved around by the user and used in the calculations
	public Transform handle;

	// Whether to invert the axis along which the handle moves
	// This will invert the resultant x and y values (i.e. "position", see below) regardless of parameter resetPos 
	public bool invertX = false, invertY = false;

	public bool acceptInput = true;

	private bool isTouching = false;

	// Position that's detected, mapped to [-1.0, 1.0] on each axis
    // the farther from 0.0 or i.e. the center, the greater the magnitude of this vector
	private Vector2 position = Vector2.zero;

	// Position that is returned when the user requests for this class for position values
	private Vector2 returnPosition = Vector2.zero;

	bool isRight, isLeft, isDown, isUp;

	/// <summary>
	/// Axis values beyond ±0.25 set the matching direction flag.
	/// </summary>
	float deadZone = 0.25f;

	void OnEnable() {
		if (uiItem) {
			uiItem.OnDown += ButtonDown;
			uiItem.OnRelease += ButtonRelease;
		}
	}

	void OnDisable() {
		if (uiItem) {
			uiItem.OnDown -= ButtonDown;
			uiItem.OnRelease -= ButtonRelease;
		}
	}

	public void ButtonDown() {
		isTouching = true;
	}

	public void ButtonRelease() {
		Reset();
	}

	// Returns the position of the joystick on the two axis in their values
    // point found is mapped to [-1.0, 1.0] the farther from 0.0 or i.e. the center, the greater the magnitude of this vector
	public Vector2 GetPosition()
	{
		return returnPosition;
	}

	public bool GetRight(){
		return isRight;
	}
	public bool GetLeft(){
		return isLeft;
	}
	public bool GetDown(){
		return isDown;
	}
	public bool GetUp(){
		return isUp;
	}

	// Returns a boolean value indicating user input is touching the control this script is placed on
	public bool IsTouching()
	{
		return isTouching;
	}

	private void Reset() {
		isTouching = false;
		if (resetPos) {
			if (handle) {
				// Vector3.back keeps the handle drawn in front of the pad.
				handle.localPosition = transform.InverseTransformPoint(renderer.bounds.center) + Vector3.back;
			}

			returnPosition = position = Vector2.zero;
			isUp = false;
			isDown = false;
			isRight = false;
			isLeft = false;
		}
	}
	
	/// <summary>
	/// Unlike Reset, always recentres and also turns input back on, whatever resetPos is.
	/// </summary>
	public void forceReset(){
		isTouching = false;
		
		acceptInput = true;
		if (handle) {
				handle.localPosition = transform.InverseTransformPoint(renderer.bounds.center) + Vector3.back;
			}

			returnPosition = position = Vector2.zero;
			isUp = false;
			isDown = false;
			isRight = false;
			isLeft = false;
	}
	
	/// <summary>
	/// Has effect only while acceptInput is false, easing the handle toward (x, y) scaled to half
	/// the pad size.
	/// </summary>
	public void forceInput(float x, float y){
		if(acceptInput){
			return;
		}
		if(handle){
			Vector3 look = new Vector3(x*renderer.bounds.size.x/2,y*renderer.bounds.size.y/2, -1);
			
			handle.localPosition = Vector3.Lerp(handle.localPosition, look, Time.deltaTime);
		}
	}

	public void Update() {
		if(acceptInput){
			if (isTouching) {
				if (tk2dUIManager.Instance != null) {
					// Find the local position of the touch using the camera the control is rendered with
					Camera currentCamera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
					Vector3 worldTouch = currentCamera.ScreenToWorldPoint(uiItem.Touch.position);
					Vector3 screenTouch = transform.InverseTransformPoint(worldTouch);
					screenTouch.z = -1;
					// Find the local positions of the bounds of the resting spot
					Vector3 boundsMin = transform.InverseTransformPoint(renderer.bounds.min);
					Vector3 boundsSize = renderer.bounds.size;
					Vector3 boundsMax = transform.InverseTransformPoint(renderer.bounds.max);
	
					// Clamp the touch result from TK2D raycast found to the bounds, to avoid dealing with edge cases of incorrect (x, y)
					if (enableX) {
						screenTouch.x = Mathf.Clamp(screenTouch.x, boundsMin.x, boundsMax.x);
					}else{
						screenTouch.x = 0;
					}
					screenTouch.y = Mathf.Clamp(screenTouch.y, boundsMin.y, boundsMax.y);

					// Find the (x, y) of the position of touch from the bounds
					float returnPosX = Mathf.Clamp(screenTouch.x / (boundsSize.x / 2), -1.0f, 1.0f);
					float returnPosY = Mathf.Clamp(screenTouch.y / (boundsSize.y / 2), -1.0f, 1.0f);

					// Store the normalized position of the touch
					position.x = returnPosX;
					position.y = returnPosY;

					// Near the top or bottom edge, sideways input is cut to a tenth so a pull
					// straight up or down does not also steer; the same applies on the x edge.
					if(Mathf.Abs (position.y) > 0.85f){
						position.x *= 0.1f;
					}
					
					if(Mathf.Abs (position.x) > 0.85f){
						position.y *= 0.1f;
					}
					// If there is a handle, move it to the touch so that the user may observe it
					if (handle) {
						handle.localPosition = screenTouch;
					}

					// Invert the axes of the position if needed (i.e. resultant x's sign if invertX is true)
					if (invertX) {
						position.x = -position.x;
					}

					if (invertY) {
						position.y = -position.y;
					}

					// Flags use position directly; the smoothed returnPosition below lags behind
					// them.
					if(position.x > deadZone){
						isRight = true;
					}
					else{
						isRight = false;
					}
					
					if(position.x < -deadZone){
						isLeft = true;
					}
					else{
						isLeft = false;
					}
					
					if(position.y > deadZone){
						isUp = true;
					}
					else{
						isUp = false;
					}
					
					if(position.y < -deadZone){
						isDown = true;
					}
					else{
						isDown = false;
					}

					// Smooths output at 2 units per second, so going from centre to full
					// deflection takes half a second.
					returnPosition = Vector2.MoveTowards(returnPosition, position, Time.deltaTime * 2f);

				} else {
					Reset();
				}
			} else {
				Reset();
			}
		}
	}
}
