/*
 * Plays the intro or the ending movie and moves to the next panel when it ends. Show sets the
 * state and starts the matching animator state; Update then polls the animator each frame. In the
 * start state a finished state or a click leads to StartPanel; in the success state only the end
 * of over leads to AccountPanel, and clicks are ignored.
 */
using UnityEngine;

public class MoviePanel : MonoBehaviour
{

    public static MoviePanel instance;
    public Animator mMovieAnimator;
    private string mState=string.Empty;
	// Use this for initialization
	void Awake ()
    {
        instance = this;	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(mState=="success")
        {
            if (mMovieAnimator.GetCurrentAnimatorStateInfo(0).IsName("over")
                && mMovieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime>=1)
            {
                AccountPanel.Show();
                Hide();
            }
        }
        else{
            if (mMovieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                OnClickStartMovie();
            }
        }
	}
    public void OnClickStartMovie()
    {
        if (mState == "success")
            return;
        StartPanel.Show();
        Hide();
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public static void Show(string state="start")
    {
        instance.mState = state;
        // State values other than start or success are only stored and leave the object's active
        // state as it was.
        if (state == "start")
        {
            instance.gameObject.SetActive(true);
            instance.mMovieAnimator.Play("game_start");
        }
        else if (state == "success")
        {
            instance.gameObject.SetActive(true);
            instance.mMovieAnimator.Play("over");
        }
    }
}
