/*
 * Base for logic attached to an Entity: it keeps the owning entity and reads and writes ID and
 * Position through it. Subclasses override Update, which Entity.Update calls once per tick on its
 * main component.
 */
using UnityEngine;

public class BaseEntityComponent {
	
	protected Entity m_entity;
	
	
	
	public BaseEntityComponent(Entity entity) {
		m_entity = entity;
	}

	public int ID {
		get	{
			return m_entity.ID;
		}
	}

	public Vector3 Position {
		get	{
			return m_entity.Position;
		}
		set	{
			m_entity.Position = value;
		}
	}

	public Entity Entity {
		get	{
			return m_entity;
		}
	}
	
	public virtual void Update(float elapsedTime) {
		
	}
	
}
