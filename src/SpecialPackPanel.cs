/*
 * A popup that opens on the OnSpecialPackOpen event. Its open button plays a reward video and,
 * once the video completes, pops the QA panel in PopDirectGain_2 state and hides itself. In the
 * editor the video is skipped and the same result applies at once.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpecialPackPanel : UnityEngine.MonoBehaviour {
	public Button btn_open ;
	public Button btn_close ;
	public SpecialPackPanel () {}
	private void Awake ()
	{
	  // Subscribed in Awake, before Start wires up the buttons.
	  EventManager.OnSpecialPackOpen.AddEventHandler(Open);
	  
	}
	

	private void Start()
	{
	  btn_open.onClick.AddListener(PlayVideo);
	  btn_close.onClick.AddListener(Close);
	}

    private void Open () {
		  gameObject.SetActive(true);
	}
	 
	private void Close ()
	{
	   gameObject.SetActive(false);
	}

	private void PlayVideo()
	{
	  // Cleared first so only this panel's handler runs when the video completes.
	  MonoSingleton<Example>.Instance.onRewardVideoComplete= null;
	  MonoSingleton<Example>.Instance.onRewardVideoComplete+=delegate()
	  {


	    EventManager.OnPopQAPanel.BroadCastEvent(QAPopState.PopDirectGain_2, 0);
	    gameObject.SetActive(false); 
	  };

	  if (UnityEngine.Application.isEditor)
	  {
	    EventManager.OnPopQAPanel.BroadCastEvent(QAPopState.PopDirectGain_2, 0);
	    gameObject.SetActive(false); 
	    return;
	  }
	  MonoSingleton<Example>.Instance.ShowRewardAd((int)RewardAdType.Normal);
	}
}
