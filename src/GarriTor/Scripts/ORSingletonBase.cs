using UnityEngine;

namespace SELTERA
{
	public abstract class ORSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
	{
		public bool persistThroughScenes;

		public abstract string ResourceName { get; }
	}
}
