/*
 * Shows only the brush sprite whose array index equals the chosen tool's enum value and hides
 * every other one. Start begins with the paintbrush sprite.
 */
using UnityEngine;

public class StandardBrushSelector : MonoBehaviour 
{

	public GameObject[] brushSprites;

	public enum selectedTool{paintbrush, marker, crayon, chalk, watercolour, gradient, paintbucket};

	// Use this for initialization
	public void Start () 
	{
			ActivateNewSprite(selectedTool.paintbrush);
	}

	public void ActivateNewSprite(selectedTool newTool)
	{
		for (int i = 0; i < brushSprites.Length; i++)
		{
			if (i == (int)newTool)
			{
				brushSprites[i].SetActive (true);
			}
			else
			{
				brushSprites[i].SetActive(false);
			}
		}
	}

}
