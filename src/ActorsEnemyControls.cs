using UnityEngine;

/// <summary>
/// Looks up the actions an enemy's visual can play.
/// </summary>
public static class ActorsEnemyControls
{
	/// <summary>
	/// Gives the first action of the enemy's visual, built the way ActorView builds its actions.
	/// Returns false when the enemy is not in the bestiary data or its visual has no action.
	/// </summary>
	public static bool GetActorAction(EnemyType enemyType, out ActorAction action)
	{
		action = null;

		EnemyData data;
		if (!EnemyInformations.Instance.EnemiesDic.TryGetValue(enemyType, out data))
		{
			return false;
		}

		GameObject visual = data.GetOrLoadVisual();
		if (visual == null)
		{
			return false;
		}

		ActorView view = visual.GetComponent<ActorView>();
		if (view == null || view.Actions == null || view.Actions.Count == 0)
		{
			return false;
		}

		ActorActionView actionView = view.Actions[0];
		action = new ActorAction();
		action.Definition = new ActorActionDefinition();
		action.Definition.Name = actionView.Name;
		action.Definition.Duration = actionView.Duration;
		action.Definition.NextAction = actionView.NextAction;
		return true;
	}
}
