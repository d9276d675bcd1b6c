/*
 * Plays pooled particle effects at screen positions. Each of the three effects cycles round-robin
 * through the children of its container object. The next child is moved to a point 12 units along
 * the camera ray through the screen position and then reactivated. Each counter wraps to 0 after
 * the last child.
 */
using UnityEngine;
using DG.Tweening;

public class EffectsController : ZenraNia.Singleton<EffectsController> {

	public GameObject TapParticles;
	public GameObject DustParticles;
	public GameObject SuccessParticles;

	private int numTap;
	private int numDust;
	private int numSuccess;

	public void ShowTapParticles(Vector3 gesturePosition)
	{
		Vector3 worldPosition = CalculateWorldPosition(gesturePosition);

		Transform tapTransform = TapParticles.transform.GetChild(numTap);

		// Switching off and then on reactivates a child that may still be active from an earlier
		// use.
		tapTransform.gameObject.SetActive(false);
		tapTransform.position = worldPosition;
		tapTransform.gameObject.SetActive(true);

		numTap++;

		if (numTap >= TapParticles.transform.childCount)
		{
			numTap = 0;
		}
	}

	public void ShowSmokeParticles(Vector3 gesturePosition)
	{
		Vector3 worldPosition = CalculateWorldPosition(gesturePosition);

		Transform dustTransform = DustParticles.transform.GetChild(numDust);

		dustTransform.gameObject.SetActive(false);
		dustTransform.position = worldPosition;
		dustTransform.gameObject.SetActive(true);

		numDust++;

		if (numDust >= DustParticles.transform.childCount)
		{
			numDust = 0;
		}
	}

	public void ShowSuccessParticles(Vector3 gesturePosition)
	{
		Vector3 worldPosition = CalculateWorldPosition(gesturePosition);

		Transform successTransform = SuccessParticles.transform.GetChild(numSuccess);

		successTransform.gameObject.SetActive(false);
		successTransform.position = worldPosition;
		successTransform.gameObject.SetActive(true);

		numSuccess++;

		if (numSuccess >= SuccessParticles.transform.childCount)
		{
			numSuccess = 0;
		}
	}

	private Vector3 CalculateWorldPosition(Vector3 gesturePosition)
	{
		Ray ray = Camera.main.ScreenPointToRay(gesturePosition);

		// The effect is always placed 12 units along the ray, regardless of scene depth at that
		// point.
		Vector3 worldPosition = ray.GetPoint(12.0f);

		return worldPosition;
	}
}
