/*
 * Plays a reveal sequence that picks a unit, shakes an effect while a slider fills, fades in the
 * m_fade sprite and then shows the obtained unit. GotchaStart sets the result and a star grade.
 * Update then runs UpdateGotchaEffect each frame until the grade's slider threshold calls
 * EndGotcha, which starts the fade, and EndFade opens the result panel and model. SetUnit renders
 * a cloned model through m_modelCamera into the render texture built in Start, so Start has to run
 * first. ResetGotcha grants m_result as a teammate and hides everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gotcha : FFMonoBehaviour
{
	bool               m_active;
	bool				m_gotchaEffect;
	bool				m_fadeEffect;
	int					m_starGrade;
	float				m_currTime;
	float				m_fadeAlpha;

	public GameObject   m_effect;
	public UISprite		m_effectSprite1;
	public UISprite		m_effectSprite2;
	public UISprite		m_effectSprite3;
	public UISlider		m_slider;
	public UISprite		m_fade;
	public UISprite		m_background;
	public UIImageButton		m_endButton;
	public float				m_progressValue;
	int					m_result;

	public UIPanel 		m_gotchaGetPanel;
	public UITexture 	m_texture;
	RenderTexture		m_renderTexture;
	public GameObject	m_model;
	public Camera		m_modelCamera;
	public GameObject	m_modelPos;
	public UILabel		m_name;
	private GameObject	m_previewModel;

	int m_shakePower = 3;
	float m_effectTime = 0.5f;

	List<int> m_gotchaUnitList = new List<int> ( );

    public void Start()
    {
		int width  = m_texture.width;  
		int height = m_texture.height; 
		
		// Sized from the UITexture so the model camera's output fills it pixel for pixel; 24 is
		// the depth buffer bit count.
		m_renderTexture = new RenderTexture(width, height, 24); 
		m_texture.mainTexture = m_renderTexture as Texture; 
	}

	void Update()
	{
		if( !m_active )
			return;

		if( m_gotchaEffect )
		{
			UpdateGotchaEffect();
		}

		if( m_fadeEffect )
		{
			m_fade.color = new Color( 1.0f, 1.0f, 1.0f, m_fadeAlpha );

			// Steps 0.02 per frame, so a fade from 0 takes 50 frames; the colour is set before the
			// step, so the first frame draws alpha 0.
			m_fadeAlpha += 0.02f;
			if( m_fadeAlpha >= 1.0f )
			{
				EndFade();
			}
		}
	}

	public void GotchaStart()
	{
		// The candidate pool is the index of every unit whose script has _combination set; the
		// random pick below needs at least one entry to index.
		m_gotchaUnitList.Clear();
		foreach( KeyValuePair<int, UnitScript> pair in ScriptManager.Instance.GetUnitScriptList() )
		{
			if( !pair.Value._combination )
				continue;
			
			m_gotchaUnitList.Add( pair.Value._unitIndex );
		}

		m_active = true;
		m_progressValue = 0.0f;
		// The 40 roll is made only when the 10 roll fails, so the 4-star share is 40 out of the
		// remaining draws, not out of all of them.
		if( Util.IsSuccessChance( 10.0f ) )
			m_starGrade = 5;
		else if( Util.IsSuccessChance( 40.0f ) )
			m_starGrade = 4;
		else
			m_starGrade = 3;

		m_gotchaEffect = true;
		m_fadeEffect = false;
		m_background.gameObject.SetActive( true );
		int index = UnityEngine.Random.Range( 0, m_gotchaUnitList.Count );
		m_result = m_gotchaUnitList[index];
	}

	/// <summary>
	/// Same setup as the parameterless overload, but the caller supplies the result index instead
	/// of it being drawn from the combination units.
	/// </summary>
	public void GotchaStart( uint isn, int index )
	{
		m_active = true;
		m_progressValue = 0.0f;
		if( Util.IsSuccessChance( 10.0f ) )
			m_starGrade = 5;
		else if( Util.IsSuccessChance( 40.0f ) )
			m_starGrade = 4;
		else
			m_starGrade = 3;

		m_gotchaEffect = true;
		m_fadeEffect = false;
		m_background.gameObject.SetActive( true );
		m_result = index;
	}

	private void EndGotcha()
	{
		// Undoes any shake rotation, leaves only the third effect sprite showing, and hands over
		// from the shake stage to the fade stage with alpha restarting at 0.
		gameObject.transform.rotation = Quaternion.identity;
		m_effectSprite1.gameObject.SetActive( false );
		m_effectSprite2.gameObject.SetActive( false );
		m_effectSprite3.gameObject.SetActive( true );

		m_gotchaEffect = false;
		m_fadeEffect = true;
		m_fadeAlpha = 0.0f;
		m_fade.gameObject.SetActive( true );
	}

	private void EndFade()
	{
		m_fadeEffect = false;
		m_effectSprite1.gameObject.SetActive( true );
		m_effectSprite2.gameObject.SetActive( false );
		m_effectSprite3.gameObject.SetActive( false );
		m_fadeAlpha = 0.0f;
		m_fade.gameObject.SetActive( false );

		m_gotchaGetPanel.gameObject.SetActive( true );
		m_name.transform.localScale = new Vector3( 2.0f, 2.0f, 2.0f );
		m_model.SetActive( true );
	}

	private void ResetGotcha()
	{
		// Grants the drawn unit before m_result is cleared below; clearing first would add index 0
		// instead.
		UserInfo.Instance.teamData.AddTeamMate( m_result, false );
		gameObject.SetActive( false );
		m_gotchaGetPanel.gameObject.SetActive( false );
		m_model.SetActive( false );
		m_result = 0;
		m_active = false;
		m_background.gameObject.SetActive( false );
		m_slider.value = 0.0f;
		if( m_previewModel != null )
		{
			Destroy( m_previewModel );
			m_previewModel = null;
		}
	}

	private void UpdateGotchaEffect()
	{
		m_currTime += Time.deltaTime;
		if( m_currTime >= m_effectTime )
		{
			m_currTime = 0.0f;
			m_effectSprite2.gameObject.SetActive( !m_effectSprite2.enabled );
		}

		// Shake strength starts at 3 and steps up to 4, 5 and 8 as progress passes 0.25, 0.5 and
		// 0.75.
		if( m_progressValue >= 0.75f )
		{
			m_shakePower = 8;
		}
		else if( m_progressValue >= 0.5f )
		{
			m_shakePower = 5;
		}
		else if( m_progressValue >= 0.25f )
		{
			m_shakePower = 4;
		}

		// Integer Random.Range excludes its maximum, so after the subtraction the tilt is a whole
		// number of degrees from -power to -1; with power 3 that is -3, -2 or -1.
		int randNum = UnityEngine.Random.Range( 0, m_shakePower );
		randNum -= m_shakePower;
		m_effect.transform.localRotation = Quaternion.identity;
		m_effect.transform.Rotate( 0.0f, 0.0f, randNum );

		// Advances per frame, not per second, so the run's length in time depends on the frame
		// rate.
		m_progressValue += 0.003f; 
		m_slider.value = m_progressValue;

		// The grade sets where the slider stops: 3 stars end at 0.3 (about 100 frames), 4 stars at
		// 0.6 (about 200) and 5 stars at 1.0 (about 334). The checks run in order, so a lower
		// grade stops at its own threshold first.
		if( m_starGrade <= 3 && m_progressValue >= 0.3f )
		{
			EndGotcha();
		}
		else if( m_starGrade <= 4 && m_progressValue >= 0.6f )
		{
			EndGotcha();
		}
		else if( m_starGrade <= 5 && m_progressValue >= 1.0f )
		{
			EndGotcha();
		}
	}

	public void SetUnit( UnitSaveData data )
	{
		UnitScript script = ScriptManager.Instance.GetUnitScript( data.unitIndex );
		if( script == null )
			return;

		// Points the model camera at the texture made in Start so the preview appears in
		// m_texture; depth 1 draws it after cameras of lower depth.
		m_modelCamera.targetTexture = m_renderTexture;
		m_modelCamera.depth = 1.0f;

		GameObject Model = ResourceManager.Instance.ClonePrefab( script._unitIndexName, Vector3.zero );
		m_previewModel = Model;

		// The clone is parented under m_modelPos and placed one unit forward along local z;
		// ResetGotcha destroys it.
		m_previewModel.transform.parent = m_modelPos.transform;
		m_previewModel.transform.localPosition = new Vector3( 0.0f, 0.0f, 1.0f );
		m_previewModel.transform.localScale = Vector3.one;
		m_previewModel.transform.rotation = Quaternion.identity;

		m_name.text = script._unitName;
	}
}
