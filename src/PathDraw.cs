/*
 * In the editor's scene view it draws the iTween path through the Path transforms.
 */
using UnityEngine;

public class PathDraw : MonoBehaviour {

	public Transform[] Path;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnDrawGizmos(){
		iTween.DrawPath(Path);
	}
}
