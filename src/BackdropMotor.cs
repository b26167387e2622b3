/*
 * Keeps a backdrop snapped to a 102.4-unit grid so that it stays within half a tile of this
 * object, and starts or stops the backdrop's audio when the player arrives or leaves.
 */
using UnityEngine;

public class BackdropMotor : MonoBehaviour
{
	public GameObject itsBackdrop;

	private Transform itsTransform;
	private Transform itsBackdropTransform;
	private AudioSource itsBackdropAudio;

	public void Awake()
	{
		itsTransform = transform;
	}

	public void Start()
	{
		itsBackdropTransform = itsBackdrop.transform;
		itsBackdropAudio = itsBackdrop.GetComponent<AudioSource>();
	}

	public void LateUpdate()
	{
		float aNewPosition;

		// When this object drifts more than half a tile from the backdrop, the backdrop jumps to
		// the nearest multiple of 102.4, e.g. x = 160 gives 160 / 102.4 = 1.5625, which rounds to
		// 2, so the backdrop moves to 204.8.
		if (51.2f < Mathf.Abs(itsBackdropTransform.position.x - itsTransform.position.x))
		{
			aNewPosition = Mathf.Round(itsTransform.position.x / 102.4f) * 102.4f;
			Vector3 aBackdropPosition = itsBackdropTransform.position;
			aBackdropPosition.x = aNewPosition;
			itsBackdropTransform.position = aBackdropPosition;
		}

		// The y axis is checked and snapped on its own, in the same way as x.
		if (51.2f < Mathf.Abs(itsBackdropTransform.position.y - itsTransform.position.y))
		{
			aNewPosition = Mathf.Round(itsTransform.position.y / 102.4f) * 102.4f;
			Vector3 aBackdropPosition = itsBackdropTransform.position;
			aBackdropPosition.y = aNewPosition;
			itsBackdropTransform.position = aBackdropPosition;
		}
	}

	public void PlayerArrive()
	{
		itsBackdropAudio.Play();
	}

	public void PlayerLeave()
	{
		itsBackdropAudio.Stop();
	}
}
