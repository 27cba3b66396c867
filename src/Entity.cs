/*
 * A game object record holding ids, a position, a view and one main component. GetComponent casts
 * that single component to the requested type, giving null on a mismatch. Update requires
 * MainComponent to be set.
 */
using UnityEngine;

public class Entity {
	
	public int ID;
	public int Type;
	
	public int SuperType = -1;
	
	public Vector3 Position;
	public IEntityView View;
	public BaseEntityComponent MainComponent;
	public float TimerModifier = 1f;

    public Entity(int id, int type) {
		ID = id;
		Type = type;
	}
	

	
	public float Parameter {
		get; internal set;
	}
	
	public T GetComponent<T>() where T : BaseEntityComponent {
		return MainComponent as T;
	}
	
	internal void Update(float elapsedTime) {
		MainComponent.Update(elapsedTime);
	}
	
}
