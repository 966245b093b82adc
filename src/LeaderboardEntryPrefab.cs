using UnityEngine;
using UnityEngine.UI;

public class LeaderboardEntryPrefab : MonoBehaviour
{
    //UI elements
    public Text rank;
    public Image profilePic;
    public Image youOutline;
    public Text displayName;
    public Text score;

    //Setting up this entry
    public void Setup(int _rank, FacebookManager.FBUserScore entryData)
    {
        //Setup to this player
        rank.text = _rank.ToString();
        profilePic.sprite = entryData.picture;

        //Activating the outline
        if (entryData.isLocalUser)
        {
            // The outline is only ever switched on here, so each entry relies on being a freshly
            // instantiated prefab with it hidden.
            youOutline.gameObject.SetActive(true);
        }

        //Name and score
        displayName.text = entryData.name;
        score.text = entryData.score.ToString();
    }
}
