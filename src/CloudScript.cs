/*
 * Drifts a UI cloud back and forth around its start x, by up to movementSize on each side.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudScript : MonoBehaviour
{
	public float moveSpeed;
	private float positionX;
	
	private float startPositionX;
	public float movementSize;
	public bool goingRight;
	public float moveCounter;
	private Image myImage;
	
	void Start ()
	{
		// Overrides any inspector speed, so each cloud drifts at its own pace.
		this.moveSpeed = Random.Range (0.0005f, 0.002f);
		this.myImage = gameObject.GetComponent<Image> ();
		this.startPositionX = this.transform.localPosition.x;
		
	}
	
	
	void Update ()
    {
		// Lerp closes only a fraction of the gap each frame and never quite reaches the target, so
		// direction flips 0.5 short of each end. With movementSize 10 and start 0, the cloud turns
		// at -9.5 and 9.5 while aiming at -10 and 10.
		if (this.transform.localPosition.x <= startPositionX - this.movementSize + 0.5f) {
			this.goingRight = true;
		} else if (this.transform.localPosition.x >= startPositionX + this.movementSize - 0.5f) {
			this.goingRight = false;
		}

		if (this.goingRight) {
			this.myImage.transform.localPosition = Vector3.Lerp (
				new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z), 
				new Vector3 (startPositionX + this.movementSize, this.transform.localPosition.y, this.transform.localPosition.z), 
				this.moveSpeed);
		} else if (this.goingRight == false) {
			this.myImage.transform.localPosition = Vector3.Lerp (
				new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z), 
				new Vector3 (startPositionX - this.movementSize, this.transform.localPosition.y, this.transform.localPosition.z), 
				this.moveSpeed);	
		}
	}
}
