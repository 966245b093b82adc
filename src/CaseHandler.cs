/*
 * Builds the bumper layout for one prize case and toggles which case is shown. CreateCase clears
 * earlier bumpers, reads the case's prize list and saved reward IDs by colour type, then spawns
 * small and big bumpers at marker transforms. Small bumpers draw from the first half of the prizes
 * plus one, and big bumpers from the rest, each with a random rotation of start index. The case
 * ends hidden until ActivateCase makes it the controller's current case.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaseHandler : MonoBehaviour
{
    public List<string> title;
    public Currency cost;
    public CaseType type;
    public Transform obstacleParent;
    public Transform fakeObstacleParent;
    public List<Transform> smallPrizeBumpers;
    public List<Transform> bigPrizeBumpers;

    public enum CaseType { Green, Yellow, Red, Multi }

    public void CreateCase()
    {
        fakeObstacleParent.gameObject.SetActive(false);
        // Destroy is deferred to the end of the frame, so childCount and GetChild indices stay
        // stable while this loop runs.
        for (int i = 0; i < obstacleParent.transform.childCount; i++)
        {
            Destroy(obstacleParent.transform.GetChild(i).gameObject);
        }

        // rewards and rewardsID are read at the same positions, so both lists are expected to line
        // up index for index.
        List<RewardObject> rewards = null;
        List<string> rewardsID = null;
        switch (type)
        {
            case CaseType.Green:
                rewards = PinballCaseManager.instance.currentGreenPrizes;
                rewardsID = SaveManager.instance.saveData.greenCaseRewards;
                break;
            case CaseType.Yellow:
                rewards = PinballCaseManager.instance.currentYellowPrizes;
                rewardsID = SaveManager.instance.saveData.yellowCaseRewards;
                break;
            case CaseType.Red:
                rewards = PinballCaseManager.instance.currentRedPrizes;
                rewardsID = SaveManager.instance.saveData.redCaseRewards;
                break;
            case CaseType.Multi:
                rewards = PinballCaseManager.instance.currentMultiPrizes;
                rewardsID = SaveManager.instance.saveData.multiCaseRewards;
                break;
        }
        // With 5 IDs this gives 3 small prizes at indices 0 to 2, leaving indices 3 and 4 for big
        // prizes.
        int smallPrizeCount = (rewardsID.Count / 2) + 1;
        int prizeOffset = Random.Range(0, smallPrizeCount);


        for (int i = 0; i < smallPrizeBumpers.Count; i++)
        {
            GameObject o = Instantiate(PinballController.instance.smallBumper, obstacleParent).gameObject;
            Bumper bumper = o.GetComponent<Bumper>();
            o.transform.localPosition = smallPrizeBumpers[i].localPosition;
            o.transform.localScale = smallPrizeBumpers[i].localScale;
            o.transform.localEulerAngles = smallPrizeBumpers[i].localEulerAngles;
            bumper.type = type;
            // The random offset rotates the start; with 3 small prizes and offset 2, bumpers 0, 1,
            // 2 take indices 2, 0, 1.
            int index = (prizeOffset + i) % smallPrizeCount;
            RewardObject reward = null;
            if (rewards[index] != null)
            {
                reward = rewards[index];
            }
            else
            {
                // An empty slot in the prize list is filled by looking up the reward whose
                // unlockId matches the saved ID.
                reward = UnlocksManager.instance.GetAllRewards().Find((RewardObject item) => { return item.unlockId == rewardsID[index]; });
            }

            bumper.SetReward(reward);
            bumper.index = i;
        }

        // Integer Random.Range excludes the upper bound; with 5 IDs and 3 small prizes the offset
        // is 0 or 1.
        prizeOffset = Random.Range(0, rewardsID.Count - smallPrizeCount);

        for (int i = 0; i < bigPrizeBumpers.Count; i++)
        {
            GameObject o = Instantiate(PinballController.instance.bigBumper, obstacleParent).gameObject;
            Bumper bumper = o.GetComponent<Bumper>();
            o.transform.localPosition = bigPrizeBumpers[i].localPosition;
            o.transform.localScale = bigPrizeBumpers[i].localScale;
            o.transform.localEulerAngles = bigPrizeBumpers[i].localEulerAngles;
            bumper.type = type;
            // Shifted past the small prizes; with 5 IDs and offset 1, big bumpers 0 and 1 take
            // indices 4 and 3.
            int index = smallPrizeCount + ((prizeOffset + i) % (rewardsID.Count - smallPrizeCount));
            RewardObject reward = null;
            if (rewards[index] != null)
            {
                reward = rewards[index];
            }
            else
            {
                reward = UnlocksManager.instance.GetAllRewards().Find((RewardObject item) => { return item.unlockId == rewardsID[index]; });
            }

            bumper.SetReward(reward);
            // Big bumper indices continue after the small ones, so every bumper in the case gets a
            // distinct index.
            bumper.index = smallPrizeBumpers.Count + i;
        }

        this.gameObject.SetActive(false);
    }

    public void ActivateCase()
    {
        PinballController.instance.currentCase = this;
        this.gameObject.SetActive(true);
        PinballController.instance.ChangeActiveCaseColor(type);
    }
}
