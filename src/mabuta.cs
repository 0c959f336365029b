using UnityEngine;

public class Mabuta : MonoBehaviour
{
	Animation As;
	void Start () {		
		// Needs an Animation on this object with a clip named MabutaAnimation.
		As = GetComponent <Animation>();
		As.Play("MabutaAnimation");
		}
}
