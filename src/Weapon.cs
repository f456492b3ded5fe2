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
    /// Colliders are added, never removed, so switching owners keeps the old owner's colliders
    /// ignored.
    /// </summary>
    public void setOwner (Character owner)
	{
		this.owner = owner;
		if (owner) {
			Collider[] Colliders = owner.gameObject.GetComponentsInChildren<Collider> ();
			foreach (Collider collider in Colliders) {
				ownerColliders.Add(collider);
			}
		}
	}
}
