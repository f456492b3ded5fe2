using UnityEngine;
using System.Collections.Generic;

public abstract class Weapon : MonoBehaviour
{
    protected Character owner;

    public abstract void attack(Character other);

	/// <summary>
	/// Filled by setOwner so weapons can ignore hits on their wielder.
	/// </summary>
	protected HashSet<Collider> ownerColliders = new HashSet<Collider> ();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Switching owners forgets the old owner's colliders, so the new wielder can hit the old one.
    /// </summary>
    public void setOwner (Character owner)
	{
		this.owner = owner;
		ownerColliders.Clear ();
		if (owner) {
			Collider[] colliders = owner.gameObject.GetComponentsInChildren<Collider> ();
			foreach (Collider collider in colliders) {
				ownerColliders.Add(collider);
			}
		}
	}
}
