/*
 * On each enable, shows or hides child particle brushes, inactive ones included, by the current
 * picture's palette group, hands each brush's unlock control that group, then repositions the
 * table.
 */
using UnityEngine;

public class SetupParticleBrushes : MonoBehaviour
{
	private bool include;

	void OnEnable()
	{
		ParticleBrushProperties[] brushes = GetComponentsInChildren<ParticleBrushProperties>(true);
		foreach (ParticleBrushProperties brush in brushes)
		{
			// Brushes marked useForAll are never shown or hidden here, but still get their group.
			if (!brush.useForAll) // this prevents people with poor readability skills from breaking things - default is [_false_]
			{
				include = false;
				// Blank pictures show a brush if it shows while locked or is unlocked; other
				// pictures show it only if its properties list the picture's group.
				if (ColouringManager.Instance.GetColouringInfo(FingerPainting.instance.pictureId).paletteGroup == ColouringManager.ColourPaletteGroup.Blank)
				{
					include = brush.showWhenLocked 	|| !brush.GetComponent<ToolUnlockControl>().CheckLocked();
				}
				else
				{
					foreach (ColouringManager.ColourPaletteGroup paletteGroup in brush.properties)
					{
						if (paletteGroup == ColouringManager.Instance.GetColouringInfo(FingerPainting.instance.pictureId).paletteGroup)
						{
							include = true;
						}
					}
				}

				brush.gameObject.SetActive(include);
			}
			brush.gameObject.GetComponent<ToolUnlockControl>().SetGroup(
				ColouringManager.Instance.GetColouringInfo(FingerPainting.instance.pictureId).paletteGroup);
		}

		GetComponent<UITable>().Reposition();
	}
}
