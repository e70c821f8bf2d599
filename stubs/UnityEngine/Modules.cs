// Stand-in for the Unity engine's UI, navigation, event system and scene modules: only what the game's
// scripts call. Navigation is open flat ground where an agent walks straight to its destination.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Image : Graphic { }

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Image image => GetComponent<Image>();
	}

	public class Toggle : Behaviour
	{
		bool on = true;
		public Action<bool> onValueChanged;
		/// <summary>Raises onValueChanged only when the value changes.</summary>
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged?.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		Vector3? target;
		public Vector3 velocity { get; private set; }
		public bool pathPending => false;
		public Vector3 destination { get => target ?? transform.position; set => target = value; }
		public float remainingDistance => Vector3.Distance(transform.position, destination);
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		internal override void Step()
		{
			var left = destination - transform.position;
			float step = enabled ? speed * Time.deltaTime : 0;
			var move = left.magnitude <= step ? left : left.normalized * step;
			transform.position += move;
			velocity = move * (1 / Time.deltaTime);
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;
		/// <summary>All ground is walkable, so the point itself is on the mesh.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
