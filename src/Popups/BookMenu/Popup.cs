/*
 * Shows the book popup that lists hunt items and animates it open and closed through a
 * TimeAnimation. Awake wires up the buttons, the four item texts and the animation, leaving the
 * animation at its closed end. PostAwake strikes through the collected items and starts the
 * opening run. Continue and Restart run the animation backwards, and Abandon quits the
 * application. A completed backward run hands the object to PopupManager.Unload, and OnDestroy
 * raises OnClosed and, after Restart, reloads the game scene.
 */
using UnityEngine;
using Lorvora;
using Lorvora.UI;
using Lorvora.Input;
using UnityEngine.SceneManagement;
using TMPro;

namespace Loaf.Popups.BookMenu    {
public class Popup : MonoBehaviour   { 

	TimeAnimation timeAnimation;

	public delegate void Event( Popup popup );
	public Event OnClosed;

	Button btnContinueHunt, btnRestartHunt, btnAbandonHunt;

	SkinnedMeshRenderer smr;

	/// <summary>
	/// Only Restart sets this. It is read in OnDestroy, so the scene reload waits until the popup
	/// object is destroyed rather than happening while it is still closing.
	/// </summary>
	bool bReloadOnClose = false;

    TextMeshProUGUI txtItem1, txtItem2, txtItem3, txtItem4;

    AudioSource aus;
    /// <summary>
    /// Limits the sound to one play per run; SetDirection clears the flag before each new run.
    /// </summary>
    bool bPlayedSound = false;

    void Awake()
    {
        smr = transform.Find("Mesh").GetComponent<SkinnedMeshRenderer>();

        btnContinueHunt = transform.Find("BtnContinue").gameObject.AddComponent<Button>();
        btnContinueHunt.unSelectOnPointerUp = true;
        btnContinueHunt.OnClicked += OnClickBtnContinueHunt;

        btnRestartHunt = transform.Find("BtnRestart").gameObject.AddComponent<Button>();
        btnRestartHunt.unSelectOnPointerUp = true;
        btnRestartHunt.OnClicked += OnClickBtnRestartHunt;

        btnAbandonHunt = transform.Find("BtnAbandon").gameObject.AddComponent<Button>();
        btnAbandonHunt.unSelectOnPointerUp = true;
        btnAbandonHunt.OnClicked += OnClickBtnAbandonHunt;

		Transform t = transform.Find("BookRenderer");

		txtItem1 = t.Find("Canvas/RightPage/TxtItem1").GetComponent<TextMeshProUGUI>();
        txtItem2 = t.Find("Canvas/RightPage/TxtItem2").GetComponent<TextMeshProUGUI>();
        txtItem3 = t.Find("Canvas/RightPage/TxtItem3").GetComponent<TextMeshProUGUI>();
        txtItem4 = t.Find("Canvas/RightPage/TxtItem4").GetComponent<TextMeshProUGUI>();

        timeAnimation = gameObject.AddComponent<TimeAnimation>();
		timeAnimation.SetLengthInSeconds( 1 );
		timeAnimation.OnAnimationUpdate += OnAnimationUpdate;
        // Puts the animation at its closed end at once. OnAnimationComplete is subscribed only
        // after this call, and PostAwake later turns the animation forward.
        timeAnimation.SetDirection(-1, true);
		timeAnimation.OnAnimationComplete += OnAnimationComplete;
        aus = GetComponent<AudioSource>();
    }

	/// <summary>
	/// Must follow Awake, which fills the text fields. The existing text of each collected item is
	/// wrapped in TextMeshPro strike tags. The fourth line is replaced only when all three items
	/// are collected.
	/// </summary>
	public void PostAwake( bool bShovelGot, bool bCanteenGot, bool bTinderboxGot )
	{
        
        if(bShovelGot) {
            txtItem1.text = "<s>" + txtItem1.text + "</s>";
        }

        if(bCanteenGot) {
            txtItem2.text = "<s>" + txtItem2.text + "</s>";
        }

        if (bTinderboxGot) {
            txtItem3.text = "<s>" + txtItem3.text + "</s>";
        }

        if(bShovelGot && bCanteenGot && bTinderboxGot)
        {
                txtItem4.text = "Now that I have everything else, I should find the treasure by following the riddle below.";
        }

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
		// The first half-slice is squared as an ease-in, so 0.5 gives 0.25. That value moves the
		// mesh from 2.43 units below up to its rest position.
		float at = TimeAnimation.GetNormalizedTimeInTimeSlice( a, 0, 0.5f );
		at = at * at;
        smr.transform.localPosition = Vector3.Lerp(new Vector3(0, -2.43f, 0), Vector3.zero, at);
		

        float bt = TimeAnimation.GetNormalizedTimeInTimeSlice(a, 0.5f, 0.5f);
        // The sound starts on the first update in which the second slice is past zero.
        if(bt!=0 && !bPlayedSound) {
            aus.Play();
            bPlayedSound = true;
        }
        bt *= bt;
        // The weight falls from 100 to 0 as bt goes from 0 to 1; for example, bt 0.5 squares to
        // 0.25, which gives a weight of 75.
        smr.SetBlendShapeWeight(0, (1 - bt) * 100);
    }

	
	
    public void SetDirection( float direction, bool bInstant = false )
	{
        bPlayedSound = false;

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            timeAnimation.SetDirection( direction, bInstant );
	}


	public void OnAnimationComplete()
	{
		// Only a completed backward run unloads the popup; a finished forward run leaves it open.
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
