/*
 * Shows the end-screen popup and animates it open and closed through a TimeAnimation, while a fade
 * material grows alongside it. Awake wires the Restart and Abandon buttons, the mesh, the fade
 * renderer and the animation, leaving the animation at its closed end; PostAwake starts it
 * forward. Restart runs it backwards and flags a reload, and Abandon quits. A completed backward
 * run goes to PopupManager.Unload, and OnDestroy raises OnClosed and reloads the game scene if the
 * flag is set.
 */
using UnityEngine;
using Lorvora;
using Lorvora.UI;
using Lorvora.Input;
using UnityEngine.SceneManagement;

namespace Loaf.Popups.Endscreen    {
public class Popup : MonoBehaviour   { 

	TimeAnimation timeAnimation;

	public delegate void Event( Popup popup );
	public Event OnClosed;

	Button btnContinueHunt, btnRestartHunt, btnAbandonHunt;

	SkinnedMeshRenderer smr;
	MeshRenderer mr;

	/// <summary>
	/// Set by Restart and acted on in OnDestroy, so the reload happens when the popup object is
	/// destroyed.
	/// </summary>
	bool bReloadOnClose = false;

    void Awake()
    {
        smr = transform.Find("Mesh").GetComponent<SkinnedMeshRenderer>();

        btnRestartHunt = transform.Find("BtnRestart").gameObject.AddComponent<Button>();
        btnRestartHunt.unSelectOnPointerUp = true;
        btnRestartHunt.OnClicked += OnClickBtnRestartHunt;

        btnAbandonHunt = transform.Find("BtnAbandon").gameObject.AddComponent<Button>();
        btnAbandonHunt.unSelectOnPointerUp = true;
        btnAbandonHunt.OnClicked += OnClickBtnAbandonHunt;

		mr = transform.Find("Fade").GetComponent<MeshRenderer>();

		timeAnimation = gameObject.AddComponent<TimeAnimation>();
		timeAnimation.SetLengthInSeconds( 1 );
		timeAnimation.OnAnimationUpdate += OnAnimationUpdate;
        // Starts at the closed end instantly; PostAwake reverses the direction to open the popup.
        timeAnimation.SetDirection(-1, true);
		timeAnimation.OnAnimationComplete += OnAnimationComplete;
    }

	public void PostAwake()
	{
        timeAnimation.SetDirection(1, false);
    }


	void OnClickBtnContinueHunt(PointerTarget pointerTarget, string args)
	{
		SetDirection( -1 );
	}

	void OnClickBtnRestartHunt(PointerTarget pointerTarget, string args)
	{
		SetDirection( -1 );
		bReloadOnClose = true;
	}

	void OnClickBtnAbandonHunt(PointerTarget pointerTarget, string args)
	{
		Application.Quit();
	}


	void OnAnimationUpdate( float a )
	{
		float at = TimeAnimation.GetNormalizedTimeInTimeSlice( a, 0, 0.5f );
		at = at * at;
        smr.transform.localPosition = Vector3.Lerp(new Vector3(0, -2.43f, 0), Vector3.zero, at);

        // The fade's _Size follows the same eased value from 0 to 20; for example, a slice value
        // of 0.5 eases to 0.25, giving a size of 5.
        mr.material.SetFloat("_Size", Mathf.Lerp(0, 20, at));

        float bt = TimeAnimation.GetNormalizedTimeInTimeSlice(a, 0.5f, 0.5f);
        bt *= bt;
        // Over the second half, the blend weight drops from 100 to 0.
        smr.SetBlendShapeWeight(0, (1 - bt) * 100);
    }

	
	
    public void SetDirection( float direction, bool bInstant = false )
	{
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            timeAnimation.SetDirection( direction, bInstant );
	}


	public void OnAnimationComplete()
	{
		// A forward completion keeps the popup; only a backward completion unloads it.
		if ( timeAnimation.GetDirection()==-1 ) {
			PopupManager.Unload( gameObject );
		}
	}

	private void OnDestroy()
	{
        if (OnClosed != null)
        {
			OnClosed( this );
		}

		if ( bReloadOnClose) {
			SceneManager.LoadScene("Loaf.Scenes.Game");
		}
    }


}

}
