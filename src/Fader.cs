using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fades every material of the renderers found by LoadMaterials between alpha 0 and 1, swapping to
/// TransparentShader while fading and calling onCompleteFade when done.
/// </summary>
public class Fader : MonoBehaviour {

	public delegate void OnCompleteFade(bool bFadeIn);
	public OnCompleteFade onCompleteFade;

	public Shader TransparentShader;

	private enum FadeType	{ FADE_IN, FADE_OUT, FADE_NONE }
	private FadeType fadeType = FadeType.FADE_NONE;	//  0은 Fade-in, 1은 Fade-out

	private float fadeTime = 0;		//  Fade 진행할 시간
	private float fadeStartTime;	//  Fade 시작 시점
	private float alphaValue;		// Material이 가질 Alpha 값

	/// <summary>
	/// One property name is shared by all materials; whichever material LoadMaterials inspects last
	/// decides it.
	/// </summary>
	private string ColorProperty = "_Color";

	//  MeshRender의 정보를 저장하기 위한 구조체
	struct FadeInfo
	{
		public Renderer smr;			//  MeshRender의 핸들
		public string[] originShaderName;		//  Material의 원본 Shader 리소스 이름
		public int materialsLen;		//  smr>materials.Length 값 저장. SetAlpha()할때마다 매번 호출하면 오버헤드가 큼.
		public Color[] colors;		// 원본 칼라코드 저장 (NGUI의 TweenColor와 충돌방지)
	};

	public bool CheckAtAwake = true;
	public bool IncludeChild = true;

	FadeInfo[] fadeInfo;			// MeshRender의 정보를 저장해 둘 배열 변수
	FadeInfo[] fadeInfoShadow;			// MeshRender의 정보를 저장해 둘 배열 변수

	void Awake()
	{
		if(CheckAtAwake)
			LoadMaterials();	// 초기화 작업
	}

	/// <summary>
	/// Does nothing when no renderer is found, leaving fadeInfo null so every fade call returns
	/// early.
	/// </summary>
	public void LoadMaterials(){
		//  FadeInout을 적용할 MeshRender를 컴포넌트로부터 가져오자.
		List<Renderer> smr = new List<Renderer>();
		if(IncludeChild)
			smr.AddRange(gameObject.GetComponentsInChildren<Renderer>(true));
		else
			smr.AddRange(gameObject.GetComponents<Renderer>());

		if(smr.Count!=0)
		{
			//  fadeInfo 배열 변수를 초기화한다.
			fadeInfo = new FadeInfo[smr.Count];

			//  for문을 통해 재질정보(Material을 MeshRender로부터 추출해냄)
			for (int i = 0; i < smr.Count; i++)
			{
				fadeInfo[i].smr = smr[i];
				// Reading materials gives per-renderer instances, so fading here does not change
				// the shared material assets.
				fadeInfo[i].materialsLen = smr[i].materials.Length;

				fadeInfo[i].colors = new Color[fadeInfo[i].materialsLen];
				for(int j=0; j<fadeInfo[i].materialsLen; j++)
				{
					// _TintColor is preferred over _Color when a material has both.
					if(fadeInfo[i].smr.materials[j].HasProperty("_TintColor"))
					{
						fadeInfo[i].colors[j] = fadeInfo[i].smr.materials[j].GetColor("_TintColor");
						ColorProperty = "_TintColor";
					}
					else if(fadeInfo[i].smr.materials[j].HasProperty("_Color"))
					{
						fadeInfo[i].colors[j] = fadeInfo[i].smr.materials[j].GetColor("_Color");
						ColorProperty = "_Color";
					}
				}
			}
		}
	}

	//  Update에서 Fade에 대한 동작 처리
	void Update()
	{
		//  진행된 시간을 구함
		float timer = Time.time - fadeStartTime;

		//  FADE_NONE이면 그냥 종료
		if (fadeType == FadeType.FADE_NONE) {
			return;
		}
		//  FADE_IN, OUT에 따라 alpha값은 0~1, 1~0 동작을 fadeTime에 대하여 수행
		if (fadeType == FadeType.FADE_IN) {
			
			// timer / fadeTime is 0 at the start and reaches 1 after fadeTime seconds; with
			// fadeTime 2 and 1 second elapsed, alpha is 0.5.
			alphaValue = Mathf.Lerp (0.0f, 1.0f, timer / fadeTime);
			if (alphaValue >= 1.0f) {
				fadeType = FadeType.FADE_NONE;
				alphaValue = 1.0f;

				// Original shaders come back only after a fade-in; after a fade-out the material
				// stays on TransparentShader.
				ChangeOriginShader(alphaValue);

				if(onCompleteFade!=null)
					onCompleteFade(true);

			}
		} else {
			alphaValue = Mathf.Lerp (1.0f, 0.0f, timer / fadeTime);
			if (alphaValue <= 0.0f) {
				fadeType = FadeType.FADE_NONE;
				alphaValue = 0.0f;

				if(onCompleteFade!=null)
					onCompleteFade(false);			
			}
		}

		//  Material에 alpha값 적용
		SetAlpha ();
	}

	//  해당하는 Material에 alpha값 적용
	void SetAlpha()
	{
		if(fadeInfo==null) return;

		for (int i=0; i<fadeInfo.Length; i++) {
			for(int j=0; j<fadeInfo[i].materialsLen; j++)
			{
				if(fadeInfo[i].smr!=null)
				{
					// Only the alpha is replaced, so each material keeps its current RGB.
					Color c = fadeInfo[i].smr.materials[j].GetColor(ColorProperty);
					c.a = alphaValue;
					fadeInfo[i].smr.materials[j].SetColor(ColorProperty, c);
				}
			}
		}
	}

	public void SetFadeOut(float _fadeTime)
	{
		if(fadeInfo==null) return;

		fadeType = FadeType.FADE_OUT;
		fadeTime = _fadeTime;						// fade 소모시간
		fadeStartTime = Time.time;					// 시작시점

		// The shader swap happens after the timer starts, so the first Update already writes alpha
		// to the transparent shader.
		ChangeTransparentShader ();					// 기존의 Shader ==> 투명화가 가능한 Shader로 전환
	}

	public bool IsFading()
	{
		if(fadeType == FadeType.FADE_NONE)
			return false;
		return true;
	}

	public void SetFadeIn(float _fadeTime)
	{
		if(fadeInfo==null) return;

		fadeType = FadeType.FADE_IN;
		fadeTime = _fadeTime;						// fade 소모시간
		fadeStartTime = Time.time;					// 시작시점

		ChangeTransparentShader ();					// 기존의 Shader ==> 투명화가 가능한 Shader로 전환
	}

	//  투명화가 가능한 Shader로 전환
	void ChangeTransparentShader()
	{
		if(fadeInfo==null) return;

		for (int i = 0; i < fadeInfo.Length; i++) {
			//  기존 Material의 Shader 리소스이름 저장
			if(fadeInfo[i].originShaderName == null)
				fadeInfo[i].originShaderName = new string[fadeInfo[i].materialsLen];
			for(int j=0; j<fadeInfo[i].materialsLen; j++)
			{
				if(fadeInfo[i].smr == null)
					continue;
				
				if(fadeInfo[i].smr.materials[j].shader != TransparentShader)
					fadeInfo[i].originShaderName[j] = fadeInfo[i].smr.materials[j].shader.name;

				//  해당 오브젝트의 Material의 Shader를 TransparentShader로 변경
				fadeInfo[i].smr.materials[j].shader = TransparentShader;
			}
		}
	}

	//  원본의 Shader로 전환
	void ChangeOriginShader(float inAlpha)
	{
		if(fadeInfo==null) return;

		for (int i=0; i<fadeInfo.Length; i++) {
			for(int j=0; j<fadeInfo[i].materialsLen; j++)
			{
		 		// The saved colour comes back with the final alpha before the shader is restored.
		 		Color c = fadeInfo[i].colors[j];
		 		c.a = inAlpha;
		 		fadeInfo[i].smr.materials[j].SetColor (ColorProperty, c);
				fadeInfo[i].smr.materials[j].shader = Shader.Find (fadeInfo[i].originShaderName[j]);
			}
		}
	}
}
