using UnityEngine;

public class ShakeObject : MonoBehaviour
{
	protected Transform trfSelf;
	protected bool Shaking;				// 흔들림 적용 여부
	private float ShakeDecay;			// 흔들림 시간 지정
	private float ShakeIntensity;		// 흔들림 강도 지정
	private Vector3 OriginalPos;		// 원본 위치
	private Quaternion OriginalRot;		// 원본 회전 값

	public float fShakeIntensityBase = 0.1f;
	public float fShakeDecayBase = 0.01f;
	public float fRotateBase = 0.02f;

	void Awake()
	{
		trfSelf = GetComponent<Transform>();
	}

	void Start()
	{
		Shaking = false;
	}

	/// <summary>
	/// Each frame adds random offsets to the saved pose and lowers the intensity by ShakeDecay.
	/// With the defaults 0.1 and 0.01, the shake lasts about 10 frames.
	/// </summary>
	void Update()
	{
		if(Shaking == false)
		{
			return;
		}

		if(ShakeIntensity > 0)
		{
			// 흔들림 강도가 0보다 크면 흔들림 적용
			trfSelf.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
			// The quaternion parts are offset directly and not normalized, so the result is only
			// close to OriginalRot while the values stay small.
			trfSelf.rotation = new Quaternion(OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * fRotateBase,
											OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * fRotateBase,
											OriginalRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * fRotateBase,
											OriginalRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * fRotateBase);
			ShakeIntensity -= ShakeDecay;
			// Once the intensity reaches 0, the exact saved position and rotation are put back.
			if(ShakeIntensity <= 0)
			{
				Shaking = false;
				trfSelf.position = OriginalPos;
				trfSelf.rotation = OriginalRot;
			}
		}
	}

	/// <summary>
	/// Saves the current pose as the one to return to. Calling it during a shake saves the shaken
	/// pose instead.
	/// </summary>
	public void DoShake()
	{
		OriginalPos = trfSelf.position;
		OriginalRot = trfSelf.rotation;

		ShakeIntensity = fShakeIntensityBase;
		ShakeDecay = fShakeDecayBase;
		Shaking = true;
	}
}
