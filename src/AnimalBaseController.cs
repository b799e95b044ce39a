using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using GrowPackage;

/// <summary>
/// Moves the pet through its states: walking (by the stick while it is held, else to the food, else
/// to random points in the area), eating, then trumpeting. Each change posts "onChangeAnimalState"
/// with the state object as data["state"].
/// </summary>
public class AnimalBaseController : MonoBehaviour {

	public float speed = 2f;
	public float eatTime = 3f;
	public float trumpetTime = 2f;
	/// <summary>
	/// A target nearer than this on x and z is reached.
	/// </summary>
	public float reach = 0.3f;

	GrowFoodManager foodManager;
	GrowModel growModel;
	AnimalState state;
	Vector3 destination;

	void Awake() {
		foodManager = FindObjectOfType<GrowFoodManager>();
		growModel = FindObjectOfType<GrowModel>();
	}

	void Start() {
		destination = transform.position;
		changeState( new WalkState() );
	}

	void Update() {
		state.time += Time.deltaTime;
		state.update( this );
	}

	public void changeState( AnimalState s ) {
		state = s;
		Hashtable data = new Hashtable();
		data["state"] = s;
		NotificationCenter.DefaultCenter.PostNotification( this, "onChangeAnimalState", data );
	}

	public void walk() {
		Vector3 stick = new Vector3( CrossPlatformInputManager.GetAxis("Horizontal"), 0f, CrossPlatformInputManager.GetAxis("Vertical") );
		if ( stick.magnitude > 0f ) {
			transform.position = transform.position + stick * speed * Time.deltaTime;
		} else {
			GameObject food = foodManager.getFood( this );
			if ( food != null ) {
				if ( _moveTo( food.transform.position ) ) {
					changeState( new EatState( food ) );
				}
			} else if ( _moveTo( destination ) ) {
				destination = GrowAreaManager.Instance.makeRandomPosition();
			}
		}
		GrowAreaManager.Instance.clampPosition( gameObject );
	}

	/// <summary>
	/// Fills the pet up, takes the food away and trumpets.
	/// </summary>
	public void finishEat( GameObject food ) {
		growModel.attachFullness();
		foodManager.removeFood( food );
		NotificationCenter.DefaultCenter.PostNotification( this, "onFinishEat" );
		changeState( new TrumpetState() );
	}

	/// <summary>
	/// Steps toward the target on x and z; true once it is reached.
	/// </summary>
	bool _moveTo( Vector3 target ) {
		Vector3 p = transform.position;
		Vector3 diff = new Vector3( target.x - p.x, 0f, target.z - p.z );
		float step = speed * Time.deltaTime;
		transform.position = diff.magnitude <= step ? new Vector3( target.x, p.y, target.z ) : p + diff.normalized * step;
		return diff.magnitude - step < reach;
	}

}

public abstract class AnimalState {
	public float time;
	public abstract void update( AnimalBaseController controller );
}

public class WalkState : AnimalState {
	public override void update( AnimalBaseController controller ) {
		controller.walk();
	}
}

public class EatState : AnimalState {
	GameObject food;

	public EatState( GameObject food ) {
		this.food = food;
	}

	public override void update( AnimalBaseController controller ) {
		if ( time >= controller.eatTime ) {
			controller.finishEat( food );
		}
	}
}

public class TrumpetState : AnimalState {
	public override void update( AnimalBaseController controller ) {
		if ( time >= controller.trumpetTime ) {
			controller.changeState( new WalkState() );
		}
	}
}
