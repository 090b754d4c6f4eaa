using UnityEngine;

public class MusicController : MonoBehaviour
{
	/// <summary>
	/// The scene's music object, beside its AudioSource; null when the scene has none.
	/// </summary>
	public static MusicController GetInstance(){
		return FindObjectOfType<MusicController> ();
	}
}
