using UnityEngine;
using System.Collections.Generic;

using EasyMotion2D;

/// <summary>
/// One-shot effect that either hides or destroys itself once its lifetime elapses or an animation
/// end event fires, and reports this through onEndAnimation.
/// </summary>
public class OnceAnimation : MonoBehaviour {
	// 인스펙터에 붙는 필드

	// 두 번 사용할 경우가 생길일이 없어서 저장한 m_alphaBlendFactor값을
	// 0 되면 원래 값으로 돌려주지 않습니다.
	[SerializeField] private bool	m_isDestory;		// 파괴여부 플래그
	[SerializeField] private bool	m_isIgnoreDisable;	// 비활성화 무시 플래그
	[SerializeField] private AudioClip m_clip;			// 오디오 클립
	[SerializeField] private float m_lifetime;			// 애니메이션 시간

	// 코드에서 다뤄지는 필드
	public onAnimationDelegate onEndAnimation;		// 종료 애니메이션 콜백
	public onAnimationDelegate onEventAnimation;	// 이벤트 애니메이션 콜백
	public		GameObject	m_obFollowObject;		// 추적할 오브젝트

	public delegate void onAnimationDelegate(string strName);

	private float	m_alphaBlendFactor;
	private int		m_life = 1;				// 삶의 상태 음수일 경우 사라짐

	private SpriteAnimation m_anim;			// 자신 오브젝트에 붙은 스프라이트 애니메이션
	private Animation m_animUI;				// UI의 경우, 기본 애니메이션 사용
	private EasyMotion2D.SpriteRenderer m_renderer;		// 자신 오브젝트에 붙은 스프라이트 렌더러
	/// <summary>
	/// Per emitter this holds startSize, then lengthScale and velocityScale if it has a renderer.
	/// UpdateParticleSize reads it back in the same order.
	/// </summary>
	private List<float> initialSizes = new List<float>(); // Automated list of all children particle systems

	private float m_timerLife;				// 타이머 변수

	// Use this for initialization
	void Awake()
	{
		// Store all the particle emitters on this object
		// and its children, in the order they are discovered
		ParticleSystem[] tempArray = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem thisEmitter in tempArray) 
		{
			// Record the initial size of each emitter
			initialSizes.Add( thisEmitter.startSize );

			// Same with a particle engine renderer
			ParticleSystemRenderer thisMesh =
				thisEmitter.GetComponent<ParticleSystemRenderer>();
			
			if(thisMesh)
			{
				initialSizes.Add( thisMesh.lengthScale );
				initialSizes.Add( thisMesh.velocityScale );
			}
		}

	}

	// Use this for initialization
	void Start () {
		// 자신 오브젝트에 붙은 스프라이트 애니메이션과 렌더러를 할당
		m_anim			= GetComponent<SpriteAnimation>();
		m_renderer		= GetComponent<EasyMotion2D.SpriteRenderer>();
		m_animUI		= GetComponent<Animation>();
	}

	// Enable 
	void OnEnable()
	{
		// Listeners are cleared on every enable, so callers must subscribe again after
		// reactivating a pooled effect.
		onEndAnimation = null;

		// 애니메이션의 알파 블랜딩이 변경되었을 경우의 처리
		if( m_renderer != null )
		{
			m_renderer.color = Color.white;
		}
	}

	// Disable
	void OnDisable()
	{
		m_obFollowObject		= null;
	}

	void OnDestroy()
	{
	}

	public void initialize( bool isDestory)
	{
		// 파괴 여부에 따라 파괴할지 껐다 켰다할지 결정
		m_isDestory		= isDestory;

		// 초기화
		m_life			= 0;
		// m_life 0 means alive; any negative value triggers the disable or destroy in Update.
		m_timerLife = 0;

		// Play the SpriteMesh Default Animation
		if (m_anim) {
			m_anim.StopAll ();
			m_anim.Play ();
		} else if (m_animUI) {
			m_animUI.Stop ();
			m_animUI.Play ();
		}

		ParticleSystem[] particleEmitters = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem child in particleEmitters ) {
			// Kill all particles, then start the emitter again
			child.Stop();
			child.Play();
		}
	}

	void Update ()
	{
		// A lifetime of 0 or less turns off the timer, so the effect then ends only through
		// animation events.
		if( m_lifetime > 0 )
		{
			m_timerLife += Time.deltaTime;
			if( m_timerLife >= m_lifetime  )
			{
				m_timerLife = 0;

				// With m_isIgnoreDisable set, the end callback still fires but the object stays
				// active.
				if(!m_isIgnoreDisable)
					m_life = -1;

				// 끝났음을 콜백
				if( onEndAnimation != null )
					onEndAnimation( gameObject.name );
			}
		}

		// 삶의 지표가 음수면 자신 오브젝트 비활성화 or 파괴
		if( m_life < 0 )
		{
			// DestroyImmediate removes the object within this same frame.
			if(m_isDestory)
				DestroyImmediate( gameObject );
			else
				gameObject.SetActive( false );
		}
		else    //생사에 따른 움직임
		{
			// 애니메이션의 알파 블랜딩이 변경되었을 경우의 처리
			if( m_alphaBlendFactor > 0 && m_renderer != null )
			{
				// 원하는 알파 블랜딩 값을 곱해주어 서서히 블랜딩
				m_renderer.color.a -= Time.deltaTime * m_alphaBlendFactor;
			}

			// 추적할 오브젝트가 있으면
			if( m_obFollowObject != null )
			{
				// Copies localPosition, so this only lines up when both objects share a parent
				// space.
				transform.localPosition = m_obFollowObject.transform.localPosition;
			}
		}
	}

	// SpriteMesh Event 함수
	void EventAnimation( SpriteAnimationEvent evt )
	{
		if( onEventAnimation != null )
			onEventAnimation( gameObject.name );
	}

	// SpriteMesh Event 함수
	void PlaySound( SpriteAnimationEvent evt )
	{
		if(m_clip!=null)
		AudioManager.Instance.PlayAudioClip( m_clip );
	}
	
	// SpriteMesh Event 함수
	void AlphaBlend( SpriteAnimationEvent evt )
	{
		// This factor is never reset, and OnEnable resets only the colour, so a reused effect
		// keeps fading at the old rate.
		m_alphaBlendFactor	= evt.floatParameter;
	}

	// SpriteMesh Event 함수
	void EndAnimation( SpriteAnimationEvent evt )
	{
		if(!m_isIgnoreDisable)
			m_life = -1;
		
		// 끝났음을 콜백
		if( onEndAnimation != null )
			onEndAnimation( gameObject.name );
	}

	// UI 기본 에니메이터 이벤트 (OnEvent는 Update에서 체크해야 하기 때문에 못만듬)
	void EndAnimationUI( )
	{
		if(!m_isIgnoreDisable)
			m_life = -1;
		
		// 끝났음을 콜백
		if( onEndAnimation != null )
			onEndAnimation( gameObject.name );
	}

	// 애니메이션 이벤트 함수
	void OnceAnimationEvent( SpriteAnimationEvent evt )
	{
		GameObject.FindWithTag("GameState").SendMessage("OnceAnimationEvent",gameObject.name);
	}

	/// <summary>
	/// Rescales emitters from the stored base sizes by the length of localScale. For example, scale
	/// (1,1,1) has magnitude about 1.73. The child emitter set must match the one found in Awake,
	/// or the indices shift.
	/// </summary>
	public void UpdateParticleSize()
	{
		var childIndex = 0;
		
		// Automatically scale all the particle emitters
		ParticleSystem[] particleEmitters = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem thisEmitter in particleEmitters )
		{
			// Apply new size scale
			thisEmitter.startSize = initialSizes[childIndex++] * gameObject.transform.localScale.magnitude;
			
			// Automatically scale all particle mesh instances
			ParticleSystemRenderer thisMesh
				= thisEmitter.GetComponent<ParticleSystemRenderer>();
			if(thisMesh)
			{
				thisMesh.lengthScale = initialSizes[childIndex++] * gameObject.transform.localScale.magnitude;
				thisMesh.velocityScale = initialSizes[childIndex++] * gameObject.transform.localScale.magnitude;
			}
		}
	}
}
