/*
 * UnitNode links a scene node to its Unit. UnitContactNode also receives Unity's 2D trigger and
 * collision callbacks on its GameObject and forwards each one, unchanged, to the same-named method
 * on that unit.
 */
using UnityEngine;

public class UnitNode : CCNode {
    public static string className = "UnitNode";
    public static string contactClassName = "UnitContactNode";
    
    /// <summary>
    /// Contact2D reads this field from the other collider's GameObject to find the unit it touched.
    /// It must be assigned before physics callbacks arrive, because every forward dereferences it.
    /// </summary>
    public Unit unit;
}

public class UnitContactNode : UnitNode {
    private void OnTriggerEnter2D(Collider2D other) {
        this.unit.OnTriggerEnter2D(other);
    }

    private void OnTriggerStay2D(Collider2D other) {
        this.unit.OnTriggerStay2D(other);
    }

    private void OnTriggerExit2D(Collider2D other) {
        this.unit.OnTriggerExit2D(other);
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        this.unit.OnCollisionEnter2D(coll);
    }

    private void OnCollisionStay2D(Collision2D coll) {
        this.unit.OnCollisionStay2D(coll);
    }

    private void OnCollisionExit2D(Collision2D coll) {
        this.unit.OnCollisionExit2D(coll);
    }
}
