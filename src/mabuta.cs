/*
 * Starts the MabutaAnimation clip on this GameObject's Animation component at Start.
 */
using UnityEngine;

public class Mabuta : MonoBehaviour
{
	Animation animObj;
	void Start () {		
		animObj = GetComponent <Animation>();
		animObj.Play("MabutaAnimation");
		}
}
