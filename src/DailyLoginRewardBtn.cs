/*
 * Stands for one day's reward on a daily-login panel and works out its state from the panel's
 * saved counters. Init draws the day label and items, clears all indicators, sets claimState
 * through CheckClaimed, shows the matching indicator and fires onInit. A click claims through
 * OnClaimDailyRwd. On a claimable day it raises the track's claimed count, grants rewardDatas and
 * calls Init again. On the 10-day streak track, a broken streak opens the recovery canvas instead,
 * and a special reward hands over to the streak canvas. canvasBaseDailyLogin must be assigned
 * before Awake; the streak paths cast it to CanvasDailyLoginStreak10D.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using System;

namespace CyneTro
{
    public class DailyLoginRewardBtn : BaseButton
    {
        public TextMeshProUGUI dayText;

        public GameObject indicatorLockedGo;
        public GameObject indicatorClaimedGo;
        public GameObject indicatorCanClaimGo;

        public BaseItemDatas rewardDatas;
        public int dayIndex;
        public RewardClaimState claimState;

        public CanvasBaseDailyLogin canvasBaseDailyLogin;
        public DailyLoginType dailyLoginType;


        public BaseCanvasItemList baseCanvasItemList;

        public UnityEvent onInit;

        protected override void Awake()
        {
            base.Awake();

            // The type is copied once here, so a later change to the panel's type does not reach
            // this button.
            dailyLoginType = canvasBaseDailyLogin.dailyLoginType;
        }

        public void SetVisual()
        {
            
            // Shows the day one-based; dayIndex 0 is labeled day 1.
            dayText.text = string.Format("Hari-{0}", dayIndex + 1);

            baseCanvasItemList.Init(rewardDatas.baseItemDatas);



        }

        /// <summary>
        /// Casts the panel to the streak canvas, so it can only be called on streak-track buttons.
        /// </summary>
        public bool IsBrokenStreak()
        {
            if (((CanvasDailyLoginStreak10D)canvasBaseDailyLogin).breakStreak) //Jika broke streak, maka tunjukkan dia
            {
                if(dayIndex > 0) //Tidak akan pernah ada day index broke streak dari index ke - 0
                {
                    return true;
                }
               
            }
            return false;
        }

        public void Init()
        {
            SetVisual();

            indicatorLockedGo.SetActive(false);
            indicatorClaimedGo.SetActive(false);
            indicatorCanClaimGo.SetActive(false);

            // Only streak buttons carry this component. Their broken-streak marker is cleared
            // before the state is worked out again.
            if(GetComponent<DailyLoginReward10DStreak>())
                GetComponent<DailyLoginReward10DStreak>().brokenStreakGo.SetActive(false);

            CheckClaimed();


            switch (claimState)
            {
                case RewardClaimState.LOCKED:
                    indicatorLockedGo.SetActive(true);

                    break;
                case RewardClaimState.CLAIMABLE:

                    // On the streak track, a broken streak shows its own marker in place of the
                    // can-claim indicator.
                    if(dailyLoginType == DailyLoginType.DAILY_LOGIN_STREAK_10D)
                    {
                        if (IsBrokenStreak())
                        {
                            GetComponent<DailyLoginReward10DStreak>().brokenStreakGo.SetActive(true);
                        }
                        else 
                        {
                            indicatorCanClaimGo.SetActive(true);
                        }
                    }
                    else 
                    {
                        indicatorCanClaimGo.SetActive(true);
                    }
                    
                    break;
                case RewardClaimState.ALREADY_CLAIMED:
                    indicatorClaimedGo.SetActive(true);
                    break;
                default:
                    break;
            }

            onInit?.Invoke();
        }

        /// <summary>
        /// Works out the state from the saved counters. Example with claimed count 3: days 0 to 2
        /// are already claimed. Day 3 becomes claimable on the first check of the day and is saved
        /// as the claimable index. Later openings that day still find day 3 through that index. Day
        /// 4 stays locked until a later day's first check.
        /// </summary>
        protected virtual void CheckClaimed() 
        {
            int dailyLoginClaimedAmount = 0;
            int claimableDailyLogin = 0;

            switch (dailyLoginType)
            {
                case DailyLoginType.DAILY_LOGIN_7D:
                    dailyLoginClaimedAmount = canvasBaseDailyLogin.DailyLogin7DClaimedAmount;
                    claimableDailyLogin = canvasBaseDailyLogin.ClaimableDailyLogin7D;
                    break;
                case DailyLoginType.DAILY_LOGIN_28D:
                    dailyLoginClaimedAmount = canvasBaseDailyLogin.DailyLogin28DClaimedAmount;
                    claimableDailyLogin = canvasBaseDailyLogin.ClaimableDailyLogin28D;
                    break;
                case DailyLoginType.DAILY_LOGIN_STREAK_10D:
                    dailyLoginClaimedAmount = canvasBaseDailyLogin.DailyLogin10DStreakClaimedAmount;
                    claimableDailyLogin = canvasBaseDailyLogin.ClaimableDailyLogin10DStreak;
                    break;
                default:
                    break;
            }


            print("Has check time: " + canvasBaseDailyLogin.hasCheckTime);

            print("dailyLoginClaimedAmount: " + dailyLoginClaimedAmount);
            print("claimableDailyLogin" + claimableDailyLogin);


            // Every day below the claimed count has already been claimed.
            if (dailyLoginClaimedAmount > dayIndex)
            {
                claimState = RewardClaimState.ALREADY_CLAIMED; //Reward sudah di claim
                return;
            }

            // Saving the claimable index lets later openings on the same day, when hasCheckTime is
            // true, still find this day.
            if (dailyLoginClaimedAmount == dayIndex && canvasBaseDailyLogin.hasCheckTime == false) //Tinggal mau di claim
            {
                claimState = RewardClaimState.CLAIMABLE;

                switch (dailyLoginType)
                {
                    case DailyLoginType.DAILY_LOGIN_7D:
                        canvasBaseDailyLogin.ClaimableDailyLogin7D = dayIndex;
                        break;
                    case DailyLoginType.DAILY_LOGIN_28D:
                        canvasBaseDailyLogin.ClaimableDailyLogin28D = dayIndex;
                        break;
                    case DailyLoginType.DAILY_LOGIN_STREAK_10D:
                        canvasBaseDailyLogin.ClaimableDailyLogin10DStreak = dayIndex;
                        break;

                    default:
                        break;
                }

                return;
            }
            
            //Locked Kondisi lainnya
            if (claimableDailyLogin == dayIndex) //Bisa di claim
            {
                claimState = RewardClaimState.CLAIMABLE;
                

                return;
            }

            claimState = RewardClaimState.LOCKED;
        }
        public virtual void OnClaimDailyRwd() 
        { 
            UIManager uiManager = UIManager.I;
            CurrencyManager currencyManager = CurrencyManager.I;

            switch (claimState)
            {
                case RewardClaimState.LOCKED:
                    uiManager.PopupMessage("<color=yellow>Tunggu besok lagi yak buat claim hadiah");
                    break;
                case RewardClaimState.CLAIMABLE:
                    // When false, the generic grant and the Init below are skipped.
                    bool needToClaim = true;

                    switch (dailyLoginType)
                    {
                        case DailyLoginType.DAILY_LOGIN_7D:
                            canvasBaseDailyLogin.DailyLogin7DClaimedAmount++;
                            break;
                        case DailyLoginType.DAILY_LOGIN_28D:
                            canvasBaseDailyLogin.DailyLogin28DClaimedAmount++;
                            break;
                        case DailyLoginType.DAILY_LOGIN_STREAK_10D:
                            // Assumes the panel on this track is the streak canvas.
                            CanvasDailyLoginStreak10D canvasDailyLoginStreak10D = ((CanvasDailyLoginStreak10D)canvasBaseDailyLogin);

                            if (IsBrokenStreak())
                            {
                                print("You have broken the streak, open canvas to recover");
                                canvasDailyLoginStreak10D.canvasDailyLoginStreakRecover.gameObject.SetActive(true);

                                // The state stays claimable, so the button can be used again once
                                // the streak is recovered.
                                needToClaim = false;
                            }
                            else 
                            {
                                DailyLoginReward10DStreak dlRwd10D = GetComponent<DailyLoginReward10DStreak>();

                                print("Claim the reward of 10 day streak");
                                // Stores today's date with the time of day removed.
                                canvasDailyLoginStreak10D.DailyLogin10DStreakTimeClaim = DateTime.Now.Date;

                                canvasBaseDailyLogin.DailyLogin10DStreakClaimedAmount++;

                                // Special rewards give this day's reward first, then run their
                                // extra handler, which starts a new streak with a new goal.
                                if (dlRwd10D && dlRwd10D.isSpecialReward)
                                {
                                    currencyManager.GetReward(rewardDatas.baseItemDatas, true, true);
                                    canvasDailyLoginStreak10D.OnClaimSpecialReward();
                                    needToClaim = false;
                                }
                            }


                            break;
                        
                        default:
                            break;
                    }


                    if (needToClaim)
                    {
                        // The state is set before the grant; Init below then recomputes it from
                        // the raised count.
                        claimState = RewardClaimState.ALREADY_CLAIMED; //Reward sudah di claim
                        currencyManager.GetReward(rewardDatas.baseItemDatas, true, true);// Kasih Reward

                        Init();
                    }
                    break;
                case RewardClaimState.ALREADY_CLAIMED:
                    uiManager.PopupMessage
                        (
                            "Hadiah ini udah lu claim, jangan maruk bang!\n\n<color=yellow>Tunggu besok lagi yak buat claim lagi"
                        );
                    break;
                default:
                    break;
            }
        }
        public override void OnClick()
        {
            base.OnClick();
            OnClaimDailyRwd();
        }
    }
}
