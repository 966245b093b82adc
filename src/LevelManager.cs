/*
 * Tracks the player's total experience as a persistent singleton and converts it to a level
 * through a fixed cost curve. It also plays the experience-gain sequence. Start copies the saved
 * total into currentExp, and the three curve methods each walk that total through the same
 * per-level costs. GiveExpRoutine adds experience to the save data and tweens currentExp toward
 * the new total while the UI redraws. It then opens the prize panel with one coin reward per level
 * gained.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    /// <summary>
    /// Total experience, not experience within the current level; during GiveExpRoutine it lags
    /// behind the saved total while the tween runs.
    /// </summary>
    [HideInInspector] public int currentExp;

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later copy, so instance
    /// keeps pointing at the first one.
    /// </summary>
    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Depends on SaveManager.instance and its save data already existing when Start runs.
        currentExp = SaveManager.instance.saveData.currentExp;
    }

#region Level Curve
    
    // return current exp in level
    public int GetCurrentExpInLevel()
    {
        int n = currentExp;
        int i = 0;
        // Level i+1 costs 50 + 50*i for the first 20 levels (50, 100 … 1000) and a flat 1000 after
        // that; the loop peels off whole levels and returns what is left. For 170: 170-50=120,
        // 120-100=20, and 20 is short of 150, so 20 is returned.
        while(n >= 0)
        {
            if (i < 20)
            {
                if (n - (50 + 50 * i) >= 0)
                {
                    n -= (50 + 50 * i);
                    i++;
                }
                else
                {
                    return n;
                }
            }
            else
            { 
                if (n - 1000 >= 0)
                {
                    n -= 1000;
                    i++;
                }
                else
                {
                    return n;
                }
            }
        }
        // Reached only when currentExp starts out negative.
        return 0;
    }

    // return exp needed for the current level
    public int GetExpNeededForCurrentLevel()
    {
        int n = currentExp;
        int i = 0;

        // Same curve; returns the cost of the first level the remaining total cannot cover, capped
        // at 1000. For 170 the third subtraction (150) goes negative with i=2, so 150 is returned.
        while(n >= 0)
        {
            if (i < 20)
            {
                n -= (50 + 50 * i);
            }
            else
            {
                n -= 1000;
            }
            if (n >= 0)
            {
                i++;
            }
            else
            {
                if (50 + 50 * i < 1000)
                {
                    return 50 + 50 * i;
                }
                else
                {
                    return 1000;
                }
            }
        }
        // Reached only for a negative total, which is treated like a fresh first level.
        return 50;
    }
    public int GetCurrentLevel()
    {
        int n = currentExp;
        int i = 0;
        while (n >= 0)
        {
            if (i < 20)
            {
                n -= (50 + 50 * i);
            }
            else
            {
                n -= 1000;
            }
            if(n >= 0)
            {
                i++;
            }
        }
        // i counts fully paid levels, so the result is 1-based: 0 exp gives 1, 170 gives 3, and a
        // negative total also gives 1.
        return i+1;
    }
#endregion

    public IEnumerator GiveExpRoutine(int _amount)
    {
        if (_amount > 0)
        {
            PersistentUI.instance.levelMeterPanel.Show(false);

            PersistentUI.instance.expScorePanel.Hide(true);
            PersistentUI.instance.expScorePanel.Show(false);

            PersistentUI.instance.expPercentage.gameObject.SetActive(true);

            PersistentUI.instance.ShowHighScore();
            PersistentUI.instance.expScore.text = PersistentUI.instance.score.ToString();

            PersistentUI.instance.levelledUpBar.gameObject.SetActive(false);

            int startingLevel = instance.GetCurrentLevel();

            // The saved total jumps to its final value at once, while currentExp is moved
            // gradually by the tween below.
            SaveManager.instance.saveData.currentExp += _amount;

            int startingExp = currentExp;
            int targetExp = startingExp + _amount;
            // About 75 exp per second, clamped to 1–2.5 seconds: 150 exp animates for 2 s, and 30
            // exp gets the 1 s minimum.
            float animationTime = (targetExp - startingExp) / 75f;
            animationTime = Mathf.Clamp(animationTime, 1.0f, 2.5f);

            PersistentUI.instance.expParticle.Play();
            LeanTween.value(startingExp, targetExp, animationTime).setOnUpdate((float newVal) =>
            {
                // The level is sampled before and after each tween step, so the level-up animation
                // fires on the step that crosses a level boundary.
                int currentLevel = GetCurrentLevel();
                currentExp = Mathf.RoundToInt(newVal);
                PersistentUI.instance.UpdateExpBar();
                if (GetCurrentLevel() > currentLevel)
                {
                    PersistentUI.instance.LevelUpAnimation();
                }
            });

            // Waits out the tween's duration; finishedLevel below is then read from currentExp as
            // the tween has left it.
            yield return new WaitForSeconds(animationTime);
            PersistentUI.instance.expParticle.Stop();

            //Prize
            yield return new WaitForSeconds(0.25f);

            int finishedLevel = instance.GetCurrentLevel();

            if (startingLevel < finishedLevel)
            {
                int count = finishedLevel - startingLevel;

                List<RewardObject> rewards = new List<RewardObject>();
                List<string> names = new List<string>();
                List<int> exps = new List<int>();

                for (int i = 0; i < count; i++)
                {
                    CoinRewardObject reward = new CoinRewardObject();
                    // Rewards cycle by the level being left. With startingLevel 3, the first
                    // reward gets (3+0)%4 = 3, giving 50 red, and is labelled with level 4.
                    switch ((startingLevel + i) % 4)
                    {
                        case 0:
                            reward.color = BatteryState.None;
                            reward.amount = 100;
                            break;
                        case 1:
                            reward.color = BatteryState.GreenBattery;
                            reward.amount = 100;
                            break;
                        case 2:
                            reward.color = BatteryState.YellowBattery;
                            reward.amount = 100;
                            break;
                        case 3:
                            reward.color = BatteryState.RedBattery;
                            reward.amount = 50;
                            break;
                    }
                    names.Add(LanguageController.instance.levelString[(int)LanguageController.language] + " " + (startingLevel + 1 + i) + "!");
                    rewards.Add(reward);
                }

                List<System.Action> functions = new List<System.Action>();
                List<string> functionTexts = new List<string>();
                functions.Add(PrizeManager.instance.Hide);
                functionTexts.Add(LanguageController.instance.continueString[(int)LanguageController.language]);
                PrizeManager.instance.levelPanel.SetActive(true);
                // exps is passed empty, and the only button offered is continue, which hides the
                // prize panel.
                PrizeManager.instance.Show(functions, functionTexts, exps, rewards, names, false, false);
                PrizeManager.instance.rewardName.color = new Color(1, 0.75f, 0f);
            }
        }
    }
}
