using UnityEngine;

/// <summary>
/// Item attachment point -- such as the right hand, left hand, and so on. Items can be attached or removed from this point at will.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to this object and return an instance of it.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again returns the existing instance. A different prefab
		// destroys the old child first.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				// Local transform is reset after parenting so the instance sits exactly at this
				// point.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
