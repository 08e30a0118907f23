/*
 * Lets other code toggle three optional props on a character and switch its Animator straight to
 * named states in the Base layer.
 */
using UnityEngine;

public class CameramanController : MonoBehaviour
{
	public GameObject CameraAtHand;
	public GameObject Monopod;
	public GameObject Cap;

	
	/// <summary>
	/// Each toggle ignores a prop left unassigned in the inspector, so one controller fits
	/// characters that lack some props.
	/// </summary>
	public void EnableCamera( bool bToggle )
	{
		if( CameraAtHand != null )
		{
			CameraAtHand.SetActive( bToggle );
		}
	}
	
	
	public void EnableMonoPod( bool bToggle )
	{
		if( Monopod != null )
		{
			Monopod.SetActive( bToggle );
		}
	}
	
	
	public void EnableCap( bool bToggle )
	{
		if( Cap != null )
		{
			Cap.SetActive( bToggle );
		}
	}
	
	public void PlaySitting()
	{
		// The Animator is looked up on every call, and Play jumps to the named state at once. A
		// character without an Animator ignores the request, and the other Play methods follow the
		// same pattern.
		Animator lAnimator = transform.GetComponent<Animator>();
		if( lAnimator != null )
		{
			lAnimator.Play( "Base.Sitting" );
		}
	}

	public void PlayIdle()
	{
		Animator lAnimator = transform.GetComponent<Animator>();
		if( lAnimator != null )
		{
			lAnimator.Play( "Base.Casual" );
		}
	}
	public void PlayIdle2()
	{
		Animator lAnimator = transform.GetComponent<Animator>();
		if( lAnimator != null )
		{
			lAnimator.Play( "Base.Casual2" );
		}
	}

	public void PlayCartStand()
	{
		Animator lAnimator = transform.GetComponent<Animator>();
		if( lAnimator != null )
		{
			lAnimator.Play( "Base.CartStand" );
		}
	}

	public void PlaySitting2()
	{
		Animator lAnimator = transform.GetComponent<Animator>();
		if( lAnimator != null )
		{
			lAnimator.Play( "Base.SittingCamera" );
		}
	}
	public void PlayHoldMarker()
	{
		Animator lAnimator = transform.GetComponent<Animator>();
		if( lAnimator != null )
		{
			lAnimator.Play( "Base.HoldMarker" );
		}
	}
	public void PlayCheckCamera()
	{
		Animator lAnimator = transform.GetComponent<Animator>();
		if( lAnimator != null )
		{
			lAnimator.Play( "Base.CheckCamera" );
		}
	}
}
