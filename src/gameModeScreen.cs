/*
 * Shows the game mode menu: it prints the player's experience, refreshes the lock state of every
 * gameModeSelector, and slides a holder of pages sideways. Paging sets a target x of ten units per
 * page, and Update eases the holder toward that target each frame.
 */
using UnityEngine;

public class gameModeScreen : MonoBehaviour
{
public gameModeSelector commercialNormal;
public gameModeSelector commercialFree;
public gameModeSelector commercialRandom;
    private int numPage;
    private int currentPage;
    public gameModeSelector[] selectors;

    public tk2dTextMesh flightPointText;
    /// <summary>
    /// This is the holder's target position. Its y and z always stay 0, so the holder also eases
    /// toward world y = 0 and z = 0, not only along x.
    /// </summary>
    private Vector3 holderPos = Vector3.zero;
    public Transform holder;
    
    public GameObject prevBut;
    public GameObject nextBut;

	void Start ()
    {
        for (int i=0; i<selectors.Length; i++ )
        {
            selectors[i].init();
        }

        prevBut.SetActive(false);
        nextBut.SetActive(false);
    }
	
    public void init()
    {
        gameObject.SetActive(true);
        flightPointText.text = Main.instance.flightTime.ToString() + " Experience";

        for (int i = 0; i < selectors.Length; i++)
        {
            selectors[i].init();
        }
    }

    private void prevPage()
    {
        if (currentPage > 0)
        {
            currentPage--;
            // Page 2 gives a target x of -20; each page is a fixed ten units apart.
            holderPos.x = -10 * currentPage;
            nextBut.SetActive(true);
            if (currentPage == 0)
            {
                prevBut.SetActive(false);
            }
        }
    }

    private void nextPage()
    {
        if (currentPage < numPage)
        {
            currentPage++;
            holderPos.x = -10 * currentPage;
            prevBut.SetActive(true);
            if (currentPage == numPage)
            {
                nextBut.SetActive(false);
            }
        }
    }

	void Update ()
    {
        // A Lerp factor of 5 * deltaTime closes a share of the gap each frame: at a deltaTime of
        // 0.02 the holder covers 10% of its remaining distance.
        holder.position = Vector3.Lerp(holder.position, holderPos, 5 * Time.deltaTime);
	}
}
