// Stand-in for Unity's Renderer: its materials (a blank one made on first use); nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] maMaterial;
		public bool enabled = true;

		public Material material
		{
			get { return materials[0]; }
			set { maMaterial = new Material[] { value }; }
		}

		public Material[] materials
		{
			get
			{
				if(maMaterial == null)
					maMaterial = new Material[] { new Material { name = name } };
				return maMaterial;
			}
			set { maMaterial = value; }
		}
	}
}
