/*
 * Handles a click by opening the Android photo album chooser. When the chooser succeeds, the
 * chosen path is stored and a coroutine loads it as a texture. That texture becomes the
 * FingerPainting background, and a failure is only logged.
 */
using UnityEngine;
using System.Collections;

public class GetTextureFromPhotoAlbum : MonoBehaviour {
	private string imagePath;
	public Texture2D testImage;

	void OnEnable()
	{
		EtceteraAndroidManager.albumChooserSucceededEvent += imagePickerChoseImage;
	}
	
	
	void OnDisable()
	{
		// Unsubscribing here stops the static event from calling back into a disabled or destroyed
		// component.
		EtceteraAndroidManager.albumChooserSucceededEvent -= imagePickerChoseImage;
		
	}
	
	// This gets called by Unity when standard UIButton.SendMessage is used
	void OnClick()
	{
		EtceteraAndroid.promptForPictureFromAlbum( "albumImage.jpg" );
	}
	
	
	void imagePickerChoseImage( string imagePath )
	{
		this.imagePath = imagePath;
		// The coroutine is started by name with no argument, so it reads the path from the field
		// set just above.
		StartCoroutine( "LoadTexture" );
	}
	
	IEnumerator LoadTexture()
	{
		Texture2D loadedTex = EtceteraAndroid.textureFromFileAtPath( imagePath );
		if( loadedTex == null )
		{
			textureLoadFailed( imagePath );
			yield break;
		}
		
		textureLoaded( loadedTex );
	}

	public void textureLoaded( Texture2D texture )
	{
		FingerPainting.instance.ProcessNewBackground(texture);
	}
	
	
	public void textureLoadFailed( string error )
	{
		string[] buttons = new string[] { "OK" };
		Debug.Log("textureLoadFailed: " + error);
	}
}
