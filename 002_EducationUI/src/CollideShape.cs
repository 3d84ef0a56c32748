using UnityEngine;

public class PolygonCollider2DShape {
	/// <summary>
	/// 多边形的偏移
	/// </summary>
	public Vector2 offset;
	
	/// <summary>
	/// 构造出来的多边的顶点（必须是按顺时针或者逆时钟一个方向顺序排列）
	/// </summary>
	public Vector2[] points;

	public PolygonCollider2DShape() {
		this.offset = Vector2.zero;
		this.points = null;
	}
	
	public PolygonCollider2DShape(float width, float height) : this() {
		setShape(width, height, Vector2.zero, 0);
	}

	public PolygonCollider2DShape(float width, float height, Vector2 offset) : this() {
		setShape(width, height, offset, 0);
	}

	public PolygonCollider2DShape(float width, float height, Vector2 offset, float radian) : this() {
		setShape(width, height, offset, radian);
	}

	/// <summary>
	/// The offset is stored apart from the points and is not rotated; only the corners turn about
	/// the shape's own centre.
	/// </summary>
	public void setShape(float width, float height, Vector2 offset, float radian = 0) {
		this.points = RigidHelper.getPoints(width, height, radian);
		this.offset = offset;
	}
}

public class CircleCollider2DShape {
	public float radius;
	public Vector2 offset = Vector2.zero;

	public CircleCollider2DShape() {
		this.radius = 0;
	}

	public CircleCollider2DShape(float radius) : this() {
		this.radius = radius;
	}

	public CircleCollider2DShape(float radius, Vector2 offset) : this() {
		this.radius = radius;
		this.offset = offset;
	}
}

public class Contact2D {
	/// <summary>
	/// 谁碰的
	/// </summary>
	public Unit ownUnit {
		get;
		private set;
	}
	
	/// <summary>
	/// 被碰撞的物体
	/// </summary>
	public Unit otherUnit {
		get;
		private set;
	}

	/// <summary>
	/// 碰撞的物体，对应的碰撞器
	/// </summary>
	public Collider2D otherCollider {
		get;
		private set;
	}

	/// <summary>
	/// 碰撞的位置
	/// </summary>
	public Vector3 contactPoint;

	public string otherColliderName;

	/// <summary>
	/// Trigger contacts come without a point array, so a pooled buffer is borrowed, filled by
	/// GetContacts, its filled slots averaged, then returned to the pool. The buffer must not be
	/// kept after the push.
	/// </summary>
	public Contact2D(Unit ownObject, Collider2D other) {
		this.ownUnit = ownObject;
		// The other collider's object must carry a UnitNode, or this throws.
		this.otherUnit = other.gameObject.GetComponent<UnitNode>().unit;
		this.otherCollider = other;
		var contactPoints = SingletonData<DataUtils>.Instance.popContactPoint2D();
		int count = other.GetContacts(contactPoints);
		updateContactPoint(contactPoints, count);
		SingletonData<DataUtils>.Instance.pushContactPoint2D(contactPoints, true);
		updateOtherColliderName();
	}

	public Contact2D(Unit ownObject, Collision2D coll) {
		this.ownUnit = ownObject;
		this.otherUnit = coll.gameObject.GetComponent<UnitNode>().unit;
		this.otherCollider = coll.collider;
		updateContactPoint(coll.contacts, coll.contacts == null ? 0 : coll.contacts.Length);
		updateOtherColliderName();
	}

	/// <summary>
	/// Enabling contact means turning the collider solid, so the trigger flag is the inverse of the
	/// argument.
	/// </summary>
	public void setEnabled(bool enabled) {
		this.otherCollider.isTrigger = !enabled;
	}

	/// <summary>
	/// The contact point is the average of the first count points; for example (0,0) and (2,4)
	/// give (1,2). With no points it falls back to zero.
	/// </summary>
	void updateContactPoint(ContactPoint2D[] contacts, int count) {
		if(contacts == null || count == 0) {
			this.contactPoint = Vector2.zero;
			return;
		}
		float x = 0, y = 0;
		for(int i = 0; i < count; i++) {
			var point = contacts[i].point;
			x += point.x;
			y += point.y;
		}
		this.contactPoint = new Vector3(x, y) / count;
	}

	void updateOtherColliderName() {
		// If the collider is not in the other unit's table, the name is left at its default.
		this.otherUnit.colliderTable.TryGetValue(otherCollider, out otherColliderName);
	}
}

public static class RigidHelper {
	public static void setPath(this PolygonCollider2D collider, float width, float height) {
		setPath(collider, width, height, new Vector2(), 0f);
	}

	public static void setPath(this PolygonCollider2D collider, float width, float height, Vector2 offset,
		float radian = 0) {
		collider.SetPath(0, getPoints(width, height, radian));
		collider.offset = offset;
	}

	/// <summary>
	/// Returns the four corners of a box centred on the origin, with width and height as
	/// half-extents, so a width of 1 spans from -1 to 1. The corners run in one winding direction,
	/// as a polygon path needs.
	/// </summary>
	public static Vector2[] getPoints(float width, float height, float radian = 0) {
		var cos = Mathf.Cos(radian);
		var sin = Mathf.Sin(radian);
		var res = new Vector2[4];
		res[0] = new Vector2(-width, -height);
		res[1] = new Vector2(+width, -height);
		res[2] = new Vector2(+width, +height);
		res[3] = new Vector2(-width, +height);

		// Rotates each corner by radian about the origin with the standard 2D rotation. At radian
		// 0, cos is 1 and sin is 0, so the points are unchanged.
		for(int i = 0; i < res.Length; i++) {
			var pos = res[i];
			var x = cos * pos.x - sin * pos.y;
			var y = sin * pos.x + cos * pos.y;
			res[i] = new Vector2(x, y);
		}
		
		return res;
	}
}
