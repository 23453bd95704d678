using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Values come from the inspector. Defaults named in headers are not assigned here, so unset fields
/// stay 0.
/// </summary>
public class CustomData : MonoSingleton<CustomData>
{	
    // 캐릭터 기본 위치(화면왼쪽기준)
    [Header("캐릭터 기본 위치(화면왼쪽기준) - Default : 400")]
	public float PlayerPositionX;

	[Header("연출 속도(s) - Default : 1")]
    public float InsaneDelay;
    public float PerfectDelay;
    public float GreatDelay;
    public float GoodDelay;
    public float BadDelay;
    // 캐릭터 최초 속도
    [Header("캐릭터 기본 속도 - Default : 3")]
    public float RunSpeed ;
    // 캐릭터 가속도 
    public float RunAccel = 2.0f;
    // 판정에 의한 가속 초기화 시간
    public float SpeedDelay  = 1.0f ;

    [Header("캐릭터 속도")]
    public float InsaneSpeed;
    public float PerfectSpeed;
    public float GreatSpeed;
    public float GoodSpeed;
    public float BadSpeed;
    
	[Header("카메라 위치 - Default : 0")]
	public float InsaneCamera;
	public float PerfectCamera;
	public float GreatCamera;
	public float GoodCamera;
    // 카메라 이동 속도
    public float CameraTweenTime  = 3f ;
    [Header("카메라 최대거리 - Default : 70")]
    // 카메라 이동 거리 제한
    public float MinCameraRange ;
    [Header("카메라 기본거리 - Default : 0")]
    // 카메라 거리
    public float DefaultCameraDistance ;
    
    [Header("Insane 판정증가(Frame) - Default : 5")]
    // 터치 지연시 터치 판정 증가
    public int LimitTouchEvent;
    [Header("게이지 속도(s) - Default : 2")]
    // 채취 완료 게이지 속도
    public List<float> GaugeSpeed_List = new List<float>();
    [Header("캐릭터 위치 조절(처음위치에서 이동할거리) - Default : 0")]    
    public List<float> Distance_List = new List<float>();
    // 판정 지연 허용 초
    public float LimitTouchTime = 1.03f;

	void Awake()
	{
		// Keeps these values across scene loads; the object must be a scene root.
		DontDestroyOnLoad(this.gameObject);
	}
}
