/*
 * Keeps a perspective camera orbiting a look point at a fixed distance. It adds drag rotation,
 * idle sway, slow drift toward the characters' average position, shake, and a timed focus that
 * zooms in and returns. DragRotate rebuilds the offset from angles and repositions the camera, and
 * LateUpdate calls it every idle frame with the sway angles, which is how drift and sway reach the
 * transform. The three endless coroutines from Start pause while a drag, focus or shake flag is
 * set, so shake and focus can write the transform directly.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;

public class MainCameraController : MonoBehaviour
{
	/// <summary>
	/// Vector from the look point to the camera before the vertical look offset; DragRotate keeps
	/// its length at mfOffsetMagnitude.
	/// </summary>
	public Vector3 mOffset;
	private Vector3 mTargetPos;
	private Vector3 mLookToPos;
	private float mfOffsetMagnitude;
	/// <summary>
	/// While set, LateUpdate and the idle coroutines leave the camera alone so an outside caller
	/// can drive DragRotate.
	/// </summary>
	private bool mbDragRotation;
	/// <summary>
	/// Sway angles in degrees that DragRotate adds to the pitch and yaw saved in
	/// mStartDragRotation.
	/// </summary>
	private float mfXAngle;
    private float mfYAngle;
    /// <summary>
    /// Yaw reference from SetLookPos; drag yaw is held within 30 degrees of it.
    /// </summary>
    private Quaternion mOriginRotation;
    private Quaternion mStartDragRotation;
	private float mfZoomSpeed;

	// 카메라
	private bool mbShakeCamera;
	private Vector3 mShakeOriginalPos;
	private Coroutine mShakeCoroutine;
	private Camera mCamera;
	private TweenOrthoSize mTweenOrthoSize;
	private bool mbFocusPosition;
	private Coroutine mFocusPositionCoroutine;
	/// <summary>
	/// Height added by SetPos and removed by GetPos, so height changes move the camera without
	/// touching mOffset.
	/// </summary>
	private Vector3 mLookOffset;
	/// <summary>
	/// Targets that FollowTargetPos eases height and field of view toward, and the values a focus
	/// returns to.
	/// </summary>
	public float mfLookVOffset;
	public float mfFOV;

	void Start()
	{
		mbShakeCamera = false;
		mbFocusPosition = false;
		mFocusPositionCoroutine = null;
		mfLookVOffset = 0.5f;
		mLookOffset = new Vector3(0, mfLookVOffset, 0);
		mfFOV = 35f;
		
		StartCoroutine(FollowTargetPos());
		StartCoroutine(XAngleLookAround());
		StartCoroutine(YAngleLookAround());
	}

	// 카메라 위치
	private Vector3 GetPos()
	{
		// GetPos and SetPos convert between the orbit position and the transform position.
		return transform.position - mLookOffset;
	}
	private void SetPos(Vector3 Pos)
	{
		transform.position = Pos + mLookOffset;
	}
	
	// 카메라 흔들기
	private IEnumerator ShakeCameraRoutine(float fShakeIntensity, float fShakeDecay)
	{
		// A restarted shake stops the old routine with this flag still set, so the first shake's
		// rest position is kept and the camera still returns there.
		if(!mbShakeCamera)
		{
			mbShakeCamera = true;
			mShakeOriginalPos = transform.position;
		}
		
		// Each 0.05 s step jitters by the current intensity, then lowers it by fShakeDecay;
		// intensity 0.3 with decay 0.1 gives about three jitters. The loop ends only at zero or
		// below, so decay must be positive.
		while(true)
		{
			if(fShakeIntensity > 0f)
			{
				transform.position = mShakeOriginalPos + UnityEngine.Random.onUnitSphere * fShakeIntensity;
				fShakeIntensity -= fShakeDecay;
			}
			else
			{
				transform.position = mShakeOriginalPos;
				break;
			}
			
			yield return new WaitForSeconds(0.05f);
		}
		
		mbShakeCamera = false;
	}
	public void ShakeCamera(float fShakeIntensity, float fShakeDecay)
	{
		if(mShakeCoroutine != null)
		{
			StopCoroutine(mShakeCoroutine);
		}
		mShakeCoroutine = StartCoroutine(ShakeCameraRoutine(fShakeIntensity, fShakeDecay));
	}
	
	/// <summary>
	/// Measures from the current look point, not the drift target.
	/// </summary>
	public float GetToPosMagnitue(Vector3 Pos)
	{
		return (mLookToPos - Pos).magnitude;
	}
	// 목표 위치고정
	public void SetLookPos(Vector3 ToPos, Vector3 FromPos)
	{
		mOffset = FromPos - ToPos;
		mfOffsetMagnitude = mOffset.magnitude;

		mLookToPos = ToPos;
		// Setting the drift target too keeps the camera from drifting away at once.
		mTargetPos = mLookToPos;
		
		// Faces from the look point toward the camera; the camera itself looks the opposite way.
		mOriginRotation = Quaternion.LookRotation(mOffset);
		
		transform.localRotation = Quaternion.LookRotation(-mOffset);
		
		SetPos(FromPos);
		
		StopDragRotate();
    }
	
	public void StartDragRotate()
	{
		mbDragRotation = true;
		mStartDragRotation = Quaternion.LookRotation(mOffset);
	}
	public void DragRotate(float fXAngle, float fYAngle)
	{
		// Pitch is clamped in Unity's 0–360 Euler range to 280–350, i.e. 10 to 80 degrees above
		// the look point; start 330 plus 30 gives 360, clamped to 350.
		float fNewXAngle = mStartDragRotation.eulerAngles.x + fXAngle;
		
		if(fNewXAngle > 350f)
		{
			fNewXAngle =350f;
		}
		
		if(fNewXAngle < 280f)
		{
			fNewXAngle = 280f;
		}

		// The yaw delta is held to ±60, then the result to ±30 of the origin yaw, with DeltaAngle
		// handling wrap. Origin 350, start 10, delta 40 gives 50; DeltaAngle is 60, so yaw becomes
		// 380, the same as 20.
		if(fYAngle > 60f)
		{
			fYAngle = 60f;
		}
		if(fYAngle < -60f)
		{
			fYAngle = -60f;
		}
		
		float fNewYAngle = mStartDragRotation.eulerAngles.y + fYAngle;
		
		if(Mathf.DeltaAngle(mOriginRotation.eulerAngles.y, fNewYAngle) > 30f)
		{
			fNewYAngle = mOriginRotation.eulerAngles.y + 30f;
		}
		if(Mathf.DeltaAngle(mOriginRotation.eulerAngles.y, fNewYAngle) < -30f)
		{
			fNewYAngle = mOriginRotation.eulerAngles.y - 30f;
		}
		
		Quaternion AddRotation = Quaternion.Euler(fNewXAngle, fNewYAngle, mStartDragRotation.eulerAngles.z);
		// Rotating a forward vector of the saved length keeps the orbit distance fixed.
		mOffset = AddRotation * new Vector3(0f, 0f, mfOffsetMagnitude);
		
		transform.localRotation = Quaternion.LookRotation(-mOffset);
		
		SetPos(mLookToPos + mOffset);
	}
	
	public void StopDragRotate()
	{
		mbDragRotation = false;
		// Later drags and the idle sway build on the current offset.
		mStartDragRotation = Quaternion.LookRotation(mOffset);
		mfXAngle = 0f;
		mfYAngle = 0f;
	}
	
	// 카메라 X위치(타겟)
	private IEnumerator FollowTargetPos()
	{
		// The target is recomputed every 0.5 s of idle time; the timer stops while paused.
		float fCalcTime = 0.5f;
		
		while(true)
		{
			if(!mbDragRotation && !mbFocusPosition && !mbShakeCamera)
			{
				if(fCalcTime > 0f)
				{
					fCalcTime -= Time.deltaTime;
					if(fCalcTime < 0f)
					{
						Vector3 CharPos = Vector3.zero;
						List<Character> CharacterList = GameManager.Instance.GetCharacterList(CharType.Player, CharListType.Visible);
						// Entries that test false add nothing but still count toward iCount.
						int iCount = CharacterList.Count;
						foreach(Character oCharacter in CharacterList)
						{
							if(oCharacter)
							{
								CharPos += oCharacter.GetPos();
							}
						}

						CharacterList = GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.Visible);
						iCount += CharacterList.Count;
						foreach(Character oCharacter in CharacterList)
						{
							if(oCharacter)
							{
								CharPos += oCharacter.GetPos();
							}
						}
						
						// With no visible characters the old target is kept.
						if(iCount > 0)
						{
							CharPos /= iCount;
							mTargetPos = CharPos;
						}
						
						fCalcTime = 0.5f;
					}				
				}
				
				Vector3 DPos = mTargetPos - mLookToPos;
				// Moves at min(distance, 1) units per second and stops within 0.1: 0.5 away moves
				// at 0.5, 4 away at 1.
				if(DPos.magnitude > 0.1f)
				{
					float fSpeed = DPos.magnitude;
					if(fSpeed > 1f)
					{
						fSpeed = 1f;
					}
					DPos.Normalize();
					mLookToPos += DPos * fSpeed * Time.deltaTime;
				}
				
				float fDelta = 0f;
				
				// 높이
				fDelta = mfLookVOffset - mLookOffset.y;
				// Rate is the gap times min(gap, 0.05) per second, so a 0.2 gap closes at 0.01 per
				// second.
				if(Mathf.Abs(fDelta) > 0.01f)
				{
					float fSpeed = Mathf.Abs(fDelta);
					if(fSpeed > 0.05f)
					{
						fSpeed = 0.05f;
					}
					mLookOffset.y += fDelta * fSpeed * Time.deltaTime;
				}
				
				// FOV
				fDelta = mfFOV - mCamera.fieldOfView;
				// Same easing capped at 10: a 5 degree gap changes at 25 degrees per second.
				if(Mathf.Abs(fDelta) > 0.01f)
				{
					float fSpeed = Mathf.Abs(fDelta);
					if(fSpeed > 10f)
					{
						fSpeed = 10f;
					}
					mCamera.fieldOfView += fDelta * fSpeed * Time.deltaTime;
				}				
			}
			
			yield return null;
		}
	}

	// 흔들리는 카메라 효과(X)
	private IEnumerator XAngleLookAround()
	{
		// Sweeps at 1 degree per second up to a random bound in [1, 2] and down to one in [-2,
		// -1], picking new bounds each cycle.
		float fDelta = 1f;
		
		while(true)
		{
			float fMinXAngle = -1f - UnityEngine.Random.Range(0f, 1f); 
			float fMaxXAngle = 1f + UnityEngine.Random.Range(0f, 1f); 
			
			while(mfXAngle < fMaxXAngle)
			{
				if(!mbDragRotation && !mbFocusPosition && !mbShakeCamera)
				{
					mfXAngle += fDelta * Time.deltaTime;
				}
				yield return null;
			}
			
			while(mfXAngle > fMinXAngle)
			{
				if(!mbDragRotation && !mbFocusPosition && !mbShakeCamera)
				{
					mfXAngle -= fDelta * Time.deltaTime;
				}
				yield return null;
			}
		}
	}

	// 흔들리는 카메라 효과(Y)
	private IEnumerator YAngleLookAround()
	{
		// Same sweep for yaw at 1.5 degrees per second between about ±10 and ±11.
		float fDelta = 1.5f;
		
		while(true)
		{
			float fMinYAngle = -10f - UnityEngine.Random.Range(0f, 1f); 
			float fMaxYAngle = 10f + UnityEngine.Random.Range(0f, 1f); 
			
			while(mfYAngle < fMaxYAngle)
			{
				if(!mbDragRotation && !mbFocusPosition && !mbShakeCamera)
				{
					mfYAngle += fDelta * Time.deltaTime;
				}
				yield return null;
			}
			
			while(mfYAngle > fMinYAngle)
			{
				if(!mbDragRotation && !mbFocusPosition && !mbShakeCamera)
				{
					mfYAngle -= fDelta * Time.deltaTime;
				}
				yield return null;
			}
		}
	}
	
	
	// 줌기능있는 카메라 이동
	private IEnumerator FocusPositionCoroutine(Vector3 Pos, float fLookYOffset, bool bMoveFocus, float fZoomFOV, bool bTimeScale, float fDuration, float fWaitTime)
	{
		// Pauses drift, sway and LateUpdate so only this routine moves the camera.
		mbFocusPosition = true;

		mTweenOrthoSize.enabled = true;

		Time.timeScale = 1;
		
		float fFromLookYOffset = mLookOffset.y;
		float fToLookYOffset = fLookYOffset;

		Vector3 FormPos = GetPos();
		Vector3 ToPos = Pos + mOffset;
			
		float fFromFOV = mCamera.fieldOfView;
		float fToFOV = fZoomFOV;
		

		// The tween serves only as a 0-to-1 clock over fDuration that drives each Lerp.
		mTweenOrthoSize.from = 0f;
		mTweenOrthoSize.to = 1f;
		mTweenOrthoSize.duration = fDuration;
		mTweenOrthoSize.ResetToBeginning();
		mTweenOrthoSize.PlayForward();
		
		// Ends when the value is exactly 1, then the final pose is written once more.
		while(mTweenOrthoSize.value != mTweenOrthoSize.to)
		{
			mLookOffset.y = Mathf.Lerp(fFromLookYOffset, fToLookYOffset, mTweenOrthoSize.value);
			if(bMoveFocus)
			{
				SetPos(Vector3.Lerp(FormPos, ToPos, mTweenOrthoSize.value));
			}
			if(fZoomFOV > 0f)
			{
				mCamera.fieldOfView = Mathf.Lerp(fFromFOV, fToFOV, mTweenOrthoSize.value);
			}
			yield return null;
		}
		
		if(bMoveFocus)
		{
			SetPos(Vector3.Lerp(FormPos, ToPos, mTweenOrthoSize.value));
		}
		if(fZoomFOV > 0f)
		{
			mCamera.fieldOfView = Mathf.Lerp(fFromFOV, fToFOV, mTweenOrthoSize.value);
		}
		
		yield return null;
		
		if(bTimeScale)
		{
		}
		
		yield return StartCoroutine(GameManager.WaitForSec(fWaitTime));
		
		Time.timeScale = 1;
		
		fFromLookYOffset = fLookYOffset;
		fToLookYOffset = mfLookVOffset;

		FormPos = GetPos();
		// Return targets are read after the wait, so the look point and FOV as they are then are
		// used.
		ToPos = mLookToPos + mOffset;
		
		fFromFOV = mCamera.fieldOfView;
		fToFOV = mfFOV;
		
		
		mTweenOrthoSize.from = 0f;
		mTweenOrthoSize.to = 1f;
		mTweenOrthoSize.duration = fDuration;
		mTweenOrthoSize.ResetToBeginning();
		mTweenOrthoSize.PlayForward();
		
		while(mTweenOrthoSize.value != mTweenOrthoSize.to)
		{
			mLookOffset.y = Mathf.Lerp(fFromLookYOffset, fToLookYOffset, mTweenOrthoSize.value);
			if(bMoveFocus)
			{
				SetPos(Vector3.Lerp(FormPos, ToPos, mTweenOrthoSize.value));
			}
			if(fZoomFOV > 0f)
			{
				mCamera.fieldOfView = Mathf.Lerp(fFromFOV, fToFOV, mTweenOrthoSize.value);
			}
			yield return null;
		}
		
		if(bMoveFocus)
		{
			SetPos(Vector3.Lerp(FormPos, ToPos, mTweenOrthoSize.value));
		}
		if(fZoomFOV > 0f)
		{
			mCamera.fieldOfView = Mathf.Lerp(fFromFOV, fToFOV, mTweenOrthoSize.value);
		}
		
		// If FocusPosition stops this routine, the flag stays set until the new routine clears it.
		mbFocusPosition = false;
	}
	
	public void FocusPosition(Vector3 Pos, float fLookYOffset, bool bMoveFocus, float fZoomFOV, bool bTimeScale, float fDuration, float fWaitTime)
	{
		if(mFocusPositionCoroutine != null)
		{
			StopCoroutine(mFocusPositionCoroutine);
		}
		
		mFocusPositionCoroutine = StartCoroutine(FocusPositionCoroutine(Pos, fLookYOffset, bMoveFocus, fZoomFOV, bTimeScale, fDuration, fWaitTime));
	}

	void Awake()
	{
		// Cached here because FollowTargetPos reads mCamera every frame from Start on.
		mCamera = GetComponent<Camera>();
		mTweenOrthoSize = GetComponent<TweenOrthoSize>();
	}
	
	void LateUpdate()
	{
		if(mbShakeCamera)
		{
			return;
		}
		
		if(!mbDragRotation && !mbFocusPosition && !mbShakeCamera)
		{
			// Also moves the camera with the drifting look point each idle frame.
			DragRotate(mfXAngle,mfYAngle);
		}
	}
}
