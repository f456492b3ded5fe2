/*
 * A living world object holding its CharacterState. Each frame while playing, not paused and
 * alive, its timers run and it heals once healDelay has passed since its last damage; with an
 * InputDevice it turns to the input's direction on the ground plane, moves forward and attacks
 * with the weapon among its children once attackDelay has passed.
 */
using UnityEngine;

public class Character : MonoBehaviour, IStateful<WorldObjectState>
{
    public CharacterState characterState = new CharacterState();

    private CharacterAnimatorBase characterAnimator;
    private InputDevice inputDevice;
    private Weapon weapon;

    void Start()
    {
        characterAnimator = GetComponent<CharacterAnimatorBase>();
        inputDevice = GetComponent<InputDevice>();
        weapon = GetComponentInChildren<Weapon>();

        if (weapon)
        {
            weapon.setOwner(this);
        }
    }

    void Update()
    {
        if (!Settings.getInstance().playing || Settings.getInstance().paused || !isAlive())
        {
            return;
        }

        characterState.timeSinceLastAttack += Time.deltaTime;
        characterState.timeSinceLastDamage += Time.deltaTime;

        if (characterState.timeSinceLastDamage >= characterState.healDelay)
        {
            characterState.health = Mathf.Min(characterState.maxHealth, characterState.health + characterState.healRate * Time.deltaTime);
        }

        if (inputDevice)
        {
            Vector2 rotateDirection = inputDevice.getRotateDirection();

            // The input's y turns along the world z axis, since characters walk the ground plane.
            if (rotateDirection != Vector2.zero)
            {
                transform.rotation = Quaternion.LookRotation(new Vector3(rotateDirection.x, 0, rotateDirection.y));
            }

            transform.position += transform.forward * (characterState.speed * inputDevice.getForwardPercentage() * Time.deltaTime);

            if (inputDevice.getPrimaryWeaponFired() && characterState.timeSinceLastAttack >= characterState.attackDelay)
            {
                characterState.timeSinceLastAttack = 0;
                characterAnimator.attack();
                weapon.attack(this);
            }
        }
    }

    public bool isAlive()
    {
        return characterState.health > 0;
    }

    public void takeDamage(float amount)
    {
        characterState.health = Mathf.Max(0, characterState.health - amount);
        characterState.timeSinceLastDamage = 0;
    }

    public CharacterAnimatorBase getCharacterAnimator()
    {
        return characterAnimator;
    }

    public virtual void setState(WorldObjectState state)
    {
        // States of any other type are ignored, and the current state is kept.
        if (canAccept(state))
        {
            characterState = (CharacterState)state;
        }
    }

    public virtual WorldObjectState getState()
    {
        return characterState;
    }

    public virtual bool canAccept(WorldObjectState state)
    {
        return state is CharacterState;
    }
}
