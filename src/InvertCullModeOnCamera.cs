/*
 * Flips backface culling while this camera renders and restores it afterward.
 */
using UnityEngine;

public class InvertCullModeOnCamera : MonoBehaviour 
{
		void OnPreRender ()
		{
			GL.SetRevertBackfacing (true);
		}
		
		void OnPostRender ()
		{
			GL.SetRevertBackfacing (false);
		}
}
