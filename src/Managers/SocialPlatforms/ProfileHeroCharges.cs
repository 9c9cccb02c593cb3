/*
 * Models a hero's charges as a recharge timer: sec is the time left until all charges are back,
 * and UpdateCount always derives count from it. While secUnlim is positive, charges show as full
 * and the timer does not run.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{
    using BRINOLIO.ServerApi;
    using UnityEngine;

    public class ProfileHeroCharges
    {
        public int count;
        public int countMax;
        public float sec;
        public int secMax;
        public float secUnlim;

        public ProfileHeroCharges(ProfileResponseTO.ChargesTO serverInfo)
        {
            if (serverInfo != null)
            {
                this.count = serverInfo.count;
                this.countMax = serverInfo.countMax;
                this.sec = serverInfo.sec;
                this.secMax = serverInfo.secMax;
                this.secUnlim = serverInfo.secUnlim;
            }
        }

        /// <summary>
        /// Seconds worth one charge; with secMax 600 and countMax 5, each charge is 120 seconds.
        /// </summary>
        public float GetCostOneSeconds() =>
            (((float) this.secMax) / ((float) this.countMax));

        public void SetMax()
        {
            this.sec = 0f;
            this.UpdateCount();
        }

        public void AddCount(int value)
        {
            // Gaining charges shortens the remaining time by their cost; sec is not clamped here.
            this.sec -= this.GetCostOneSeconds() * value;
            this.UpdateCount();
        }

        public void SubtractCount(int value)
        {
            this.sec += this.GetCostOneSeconds() * value;
            this.UpdateCount();
        }

        public int GetRemaining() =>
            (this.countMax - this.count);

        public bool IsUnlimited() =>
            (this.secUnlim > 0f);

        public void UpdateCount()
        {
            // Count grows as sec falls. With secMax 600, countMax 5 and sec 250, (350 / 600) * 5 =
            // 2.9, which floors to 2.
            this.count = Mathf.FloorToInt((((this.secMax - this.sec) / ((float) this.secMax)) * this.countMax));
        }

        public bool SubtractChargeTime(float deltaTime, out bool ended)
        {
            bool flag = false;
            ended = false;
            // The unlimited period is consumed on every call, even after it has run out.
            this.secUnlim -= deltaTime;
            if (this.secUnlim <= 0f)
            {
                if (this.sec > 0f)
                {
                    this.sec -= deltaTime;
                    flag = true;
                    // When the timer crosses zero it is clamped to 0, and ended reports that
                    // charging finished on this tick.
                    if (this.sec <= 0f)
                    {
                        this.sec = 0f;
                        ended = true;
                    }
                }
                this.UpdateCount();
            }
            else
            {
                this.count = this.countMax;
            }
            return flag;
        }
    }
}
