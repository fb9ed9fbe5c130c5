using UnityEngine;
using System.IO;


/// <summary>
/// The idea is to extract the dress.. rather than just creating extra dresses that are just clutter within
/// the game
/// </summary>
public class ExtraDress : MonoBehaviour
{
    public Material DocMaterial;

    public Material thisMaterial;

    public int number = 4;

    private Texture2D dressTexture;


    void OnEnable()
    {
        EasyTouch.On_SimpleTap += HandleOn_SimpleTap;

		if (Directory.Exists(ColouringManager.GetPictureFolderPath()))
		{
			// The file name follows number, e.g. number 4 reads Doc4.png in the picture folder.
			string path = ColouringManager.GetPictureFolderPath() + "/Doc" + number + ".png";
			if (File.Exists(path))
			{
				byte[] rawImage = File.ReadAllBytes(path);
				// LoadImage resizes the texture to the PNG's own dimensions. The same texture is
				// reloaded on each enable, so materials that already show it stay valid.
				if (dressTexture == null) dressTexture = new Texture2D(1024, 1024);
				dressTexture.LoadImage(rawImage);
				thisMaterial.SetTexture("_ColouringTex", dressTexture);
				
			}else
			{
				Debug.Log(path + " does not exist for this dress -- hiding");
				// Disabling here also runs OnDisable, removing the tap handler just added.
				this.gameObject.SetActive(false);
			}
			
		}else
		{
			Debug.Log("The picture directory has not been created yet.");
			this.gameObject.SetActive(false);
		}
    }

    void OnDisable()
    {
        EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
    }


    void HandleOn_SimpleTap(Gesture g)
    {
        if (!g.pickObject)
        {
            return;
        }

        // Taps on this object or any child apply the dress.
        if (NGUITools.IsChild(base.transform, g.pickObject.transform))
        {
            Debug.Log("Change to dress " + number);
            DocMaterial.SetTexture("_ColouringTex", thisMaterial.GetTexture("_ColouringTex"));
        }
    }


}
