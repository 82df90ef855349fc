/*
 * Shows inspectString as floating 3D text turned toward a camera, 1.6 units above where it
 * spawned, and destroys itself once lifeTime seconds pass.
 */
using UnityEngine;

public class TextMeshScript : MonoBehaviour {
	float size = 0.13f;
	float time = 0;
	public string inspectString;
	public float lifeTime;
	void Start(){
		gameObject.GetComponent<TextMesh>().text = inspectString;
		gameObject.transform.LookAt(FindObjectOfType<Camera>().transform);
		// Negative x scale mirrors the text after LookAt; as a Vector2, this sets the z scale to
		// 0.
		gameObject.transform.localScale = new Vector2(-size, size);
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1.6f, gameObject.transform.position.z);
	}

	void Update () {
		time += Time.deltaTime;
		if (time >= lifeTime){
			Destroy(gameObject);
		}
	}
}
