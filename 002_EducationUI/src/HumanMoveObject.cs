/*
 * Makes a Human wander using its A* path components. start hooks the path's target-reached event
 * and picks a first target. After that, a new random nearby target is set whenever the target is
 * reached or more than 5 seconds pass. stop unhooks the event, clears the destination and destroys
 * the target object.
 */
using UnityEngine;
using GameLib;

public class HumanMoveObject
{
    public Human human;

    public GameObject target;

    float _delay
    {
        get
        {
            return 5;
        }
    }

    private float _currentDelay = 0;

    public float humanMoveSpeed
    {
        get
        {
            return 150;
        }
    }

    bool canMove = false;

    public virtual void start()
    {
        canMove = true;
        human.aiPath.onTargetReachedAction += onTargetReachedAction;
        onTargetReachedAction();
    }

    public void update(float dt)
    {
        if(canMove == false)
        {
            return;
        }
        // The timer is not reset when the target is reached, so a retarget on arrival can be
        // followed soon after by a timer retarget.
        _currentDelay += dt;
        if (_currentDelay > _delay)
        {
            _currentDelay = 0;
            onTargetReachedAction();
        }
    }

    protected virtual void onTargetReachedAction()
    {
        if (target == null)
        {
            target = new GameObject("target");
            target.transform.parent = human.parentNode.go.transform;
        }
        // The target is the human's current position plus toCCRandomIndex(500) - 250 pixels on x
        // and y, converted to world units. z is left unchanged.
        target.transform.position = human.node.transform.position + new Vector3(IntConvert.toCCRandomIndex(500) - 250, IntConvert.toCCRandomIndex(500) - 250, 0) * SingletonData<BattleUtils>.Instance.unitsPerPixel;
        human.aiDestinationSetter.target = target.transform;
        // The speed is 150 pixels, converted to world units.
        human.aiPath.maxSpeed = humanMoveSpeed * SingletonData<BattleUtils>.Instance.unitsPerPixel;
    }

    public virtual void update()
    {
        
    }

    public virtual void stop()
    {
        canMove = false;
        human.aiDestinationSetter.target = null;
        GameObject.DestroyImmediate(target);
        human.aiPath.onTargetReachedAction -= onTargetReachedAction;
    }

}
