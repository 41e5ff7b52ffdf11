// Stand-in for Unity's Behaviour: a component that can be enabled and disabled (OnEnable/OnDisable for scripts).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool mbEnabled = true;

		public bool enabled
		{
			get { return mbEnabled; }
			set
			{
				if(mbEnabled == value)
					return;
				mbEnabled = value;
				if(!mbDestroyed && gameObject.activeInHierarchy)
					Engine.EnableChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return mbEnabled && gameObject.activeInHierarchy; }
		}
	}
}
