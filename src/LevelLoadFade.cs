/*
 * Fades the screen to a texture or a solid colour, loads a scene by build index, then fades back.
 * Each FadeAndLoadLevel call builds a separate "Fade" object with its own LevelLoadFade and
 * GUITexture, and runs DoFade on that new component rather than on the caller. Because of this,
 * the overlay can outlive both the caller and the scene change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelLoadFade : MonoBehaviour
{
	private static LevelLoadFade m_Instance = null;
	public static LevelLoadFade Instance
	{
		get
		{
			// Creates a host object the first time Instance is read, so callers need no
			// LevelLoadFade placed in the scene.
			if(m_Instance == null)
				m_Instance = new GameObject("LevelLoadFade").AddComponent<LevelLoadFade>();
			return m_Instance;
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}
	
	public void FadeAndLoadLevel( int level, Texture2D fadeTexture, float fadeLength )
	{
		if( fadeTexture == null )
		{
			FadeAndLoadLevel( level, Color.white, fadeLength );
			return;
		}
		
		GameObject go = new GameObject( "Fade" );
		go.AddComponent<LevelLoadFade>();
		go.AddComponent<GUITexture>();
		// GUITexture is placed in viewport coordinates, so 0.5,0.5 centres it; the large z draws
		// it above other GUI elements.
		go.transform.position = new Vector3( 0.5f, 0.5f, 1000.0f );
		go.GetComponent<GUITexture>().texture = fadeTexture;
		
		LevelLoadFade ms = (LevelLoadFade)go.GetComponent( "LevelLoadFade" );
		ms.StartCoroutine( ms.DoFade( level, fadeLength, false ) );
	}
	
	public void FadeAndLoadLevel( int level, Color color, float fadeLength )
	{
		// A one-pixel texture in the requested colour is stretched over the screen, and Apply
		// uploads the pixel. It is kept alive across the load and passed destroyTexture true so it
		// is released when the fade ends.
		Texture2D tex = new Texture2D( 1, 1 );
		tex.SetPixel( 0, 0, color );
		tex.Apply();
		
		GameObject go = new GameObject( "Fade" );
		go.AddComponent<LevelLoadFade>();
		go.AddComponent<GUITexture>();
		go.transform.position = new Vector3( 0.5f, 0.5f, 1000.0f );
		go.GetComponent<GUITexture>().texture = tex;
		
		DontDestroyOnLoad( tex );
		
		LevelLoadFade ms = (LevelLoadFade)go.GetComponent( "LevelLoadFade" );
		ms.StartCoroutine( ms.DoFade( level, fadeLength, true ) );
	}

	private IEnumerator DoFade( int level, float fadeLength, bool destroyTexture )
	{
		// Keeps the overlay alive through LoadScene, which would otherwise destroy it halfway
		// through the fade.
		DontDestroyOnLoad( this.gameObject );
		
		Color cr = GetComponent<GUITexture>().color;
		cr.a = 0;
		GetComponent<GUITexture>().color = cr;
		
		float time = 0;
		while( time < fadeLength )
		{
			time += Time.deltaTime;
			
			Color cr2 = GetComponent<GUITexture>().color;
			// With fadeLength 2 and time 0.5 the alpha is 0.25; the reversed InverseLerp in the
			// second loop gives 0.75 at the same time.
			cr2.a = Mathf.InverseLerp( 0, fadeLength, time );
			GetComponent<GUITexture>().color = cr2;
			
			yield return 0;
		}
		
		Color cr3 = GetComponent<GUITexture>().color;
		cr3.a = 1;
		GetComponent<GUITexture>().color = cr3;
		
		yield return 0;
		
		SceneManager.LoadScene( level );
		
		time = 0;
		
		while( time < fadeLength )
		{
			time += Time.deltaTime;
			
			Color cr4 = GetComponent<GUITexture>().color;
			cr4.a = Mathf.InverseLerp( fadeLength, 0, time );
			GetComponent<GUITexture>().color = cr4;
			
			yield return 0;
		}
		
		Color cr5 = GetComponent<GUITexture>().color;
		cr5.a = 0;
		GetComponent<GUITexture>().color = cr5;
		
		yield return 0;
		
		// Destroy is deferred to the end of the frame, so the next line can still reach the
		// GUITexture. Only the generated texture is destroyed; a texture supplied by the caller is
		// left alone.
		Destroy( this.gameObject );
		
		if( destroyTexture )
			Destroy( GetComponent<GUITexture>().texture );
	}
}
