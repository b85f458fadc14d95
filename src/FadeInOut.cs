/*
 * Fades the renderers found under a child ModelInfo. FadeOut records each renderer's shader name,
 * switches it to a dissolve shader and drives material alpha down over the duration in a
 * coroutine. FadeIn drives alpha up and then puts the recorded shaders back. IsProgress is true
 * from the start of either fade until its coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeInOut : MonoBehaviour {
	
	public bool IsProgress {
		get;
		set;
	}
	
	Renderer[] renderers;
	string[] originShaderNames;
	
	public void FadeIn(float startTime, float duration)
	{
		Renderer[] previousRenderers = renderers;
		string[] previousNames = originShaderNames;
		// UpdateRenderer replaces the shader name array with a blank one, which is why the earlier
		// renderers and names are saved first.
		UpdateRenderer();
		
		if ( null == renderers )
			return;
		
		// Keep names recorded by an earlier FadeOut for renderers that are still present.
		if ( null != previousRenderers && null != previousNames && previousNames != originShaderNames )
		{
			for(int i = 0; i < renderers.Length; ++i)
			{
				int j = System.Array.IndexOf( previousRenderers, renderers[i] );
				if ( j >= 0 && j < previousNames.Length )
					originShaderNames[i] = previousNames[j];
			}
		}
		
		IsProgress = true;
		
		// The fade is timed from the current Time.time.
		StartCoroutine( StartFadeIn( Time.time, duration ) );	
	}
	
	public void FadeOut(float duration)
	{
		UpdateRenderer();
		
		if ( null == renderers )
			return;
		
		IsProgress = true;

		for(int i = 0; i < renderers.Length; ++i)
        {
			Renderer r = renderers[i];
			
			if ( null == r )
				continue;
			
			// The name is recorded before the swap so that Restore can find the original shader
			// again.
			originShaderNames[i] = r.material.shader.name;
			r.material.shader = Shader.Find( "_MY_Custom/ActorFX_Dissolve" );
        }
		
		StartCoroutine( StartFadeOut( Time.time, duration ) );
	}
	
	public void Restore()
	{
		if ( null == renderers )
			return;

		for(int i = 0; i < renderers.Length; ++i)
        {
			Renderer r = renderers[i];
			
			if ( null == r )
				continue;
			
			// Renderers with no recorded name keep whatever shader they have.
			if ( string.IsNullOrEmpty( originShaderNames[i] ) )
				continue;
			
			renderers[i].material.shader = Shader.Find( originShaderNames[i] );
        }
	}
	
	
	void UpdateRenderer()
	{
		ModelInfo modelInfo = transform.GetComponentInChildren<ModelInfo>();
		// Without a ModelInfo, the previous renderer list and names stay as they were.
		if ( null == modelInfo ) 
			return;
		
		renderers = modelInfo.transform.GetComponentsInChildren<Renderer>();
		if ( null == renderers )
			return;
		
		originShaderNames = new string[renderers.Length];
	}
	
	private IEnumerator StartFadeIn(float startTime, float duration)
	{
		while(true)
		{
			float time = Time.time - startTime;
			
	        // Once the elapsed time passes the duration, alpha is forced to 1 before the original
	        // shaders are restored.
	        if(time > duration)
			{
				SetAlpha( 1 );
				break;
			}
			else
			{
				float t = Easing.Exponential.easeIn((float)time / duration);
				SetAlpha( t );
				yield return null;
			}
		}
		Restore();
		IsProgress = false;
	}
	
	private IEnumerator StartFadeOut(float startTime, float duration)
	{
		float time = Time.time - startTime;
		
        // The last alpha set is the one from the final frame within the duration; nothing sets an
        // exact 0 afterwards.
        while(time <= duration)
		{
			float t = Easing.Exponential.easeIn((float)time / duration);
			t = 1.0f - t;
			SetAlpha( t );
			yield return null;
			time = Time.time - startTime;
		}
		
		IsProgress = false;
	}
	
	private void SetAlpha(float alpha)
	{
		for(int i = 0; renderers.Length > i; ++i)
        {
			Renderer r = renderers[i];
			if ( null == r ) 
				continue;
			
			// Only alpha changes; each material keeps its red, green and blue.
			r.material.color = new Color(r.material.color.r, renderers[i].material.color.g, renderers[i].material.color.b, alpha);
		}
	}
}
