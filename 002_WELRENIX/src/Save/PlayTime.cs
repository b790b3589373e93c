namespace WELRENIX.Save
{
    /// <summary>
    /// Class used to store timespans in terms of hours, minutes and seconds. This differs from the TimeSpan struct used in the .NET framework.
    /// </summary>
    [System.Serializable]
    public class PlayTime
    {
        /// <summary> Playtime in hours. </summary>
        private int m_hours;

        /// <summary>
        /// Gets or sets the number of hours.
        /// </summary>
        /// <value>The hours.</value>
        public int Hours
        {
            get { return m_hours; }
            set { m_hours = value; }
        }

        /// <summary> Playtime in minutes. </summary>
        private int m_minutes;

        /// <summary>
        /// Gets or sets the minutes.
        /// </summary>
        /// <value>The minutes.</value>
        public int Minutes
        {
            get { return m_minutes; }
            set { m_minutes = value; }
        }

        /// <summary> Playtime in second. </summary>
        private int m_seconds;

        /// <summary>
        /// Gets or sets the seconds.
        /// </summary>
        /// <value>The seconds.</value>
        public int Seconds
        {
            get { return m_seconds; }
            set { m_seconds = value; }
        }

        /// <summary>
        /// A timer that persists across game sessions.
        /// </summary>
        private float m_timer = 0.0f;

        //############################
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public PlayTime()
        {
        }

        //############################
        /// <summary>
        /// Creates a new PlayTime using a string with the form H.M.S.
        /// </summary>
        /// <param name="time">Time.</param>
        public PlayTime(string time)
        {
            // Expects three dot-separated parts, in the form ToString writes; fewer parts throw. A
            // part that does not parse becomes 0. Example: 2.7.30 gives 2 h 7 min 30 s.
            var values = time.Split('.');

            int i = 0;
            Hours = int.TryParse(values[0], out i) ? i : 0;
            Minutes = int.TryParse(values[1], out i) ? i : 0;
            Seconds = int.TryParse(values[2], out i) ? i : 0;
        }

        //############################
        /// <summary>
        /// Creates a new PlayTime with the specified values.
        /// </summary>
        /// <param name="hours">Hours.</param>
        /// <param name="minutes">Minutes.</param>
        /// <param name="seconds">Seconds.</param>
        public PlayTime(int hours, int minutes, int seconds)
        {
            Hours = hours;
            Minutes = minutes;
            Seconds = seconds;
        }

        //############################
        /// <summary>
        /// Returns a string representation of this instance in the form of H.M.S.
        /// </summary>
        /// <returns>The to string.</returns>
        public override string ToString()
        {
            // No padding is applied, so 1 h 5 min 9 s gives 1.5.9. The string constructor reads
            // this form back.
            return string.Format("{0}.{1}.{2}", Hours, Minutes, Seconds);
        }

        //############################
        public void Update(float deltaTime)
        {
            // Fractions accumulate in m_timer. At most one second is added per call, and any
            // surplus is counted on later calls. Example: 0.6 then 0.6 adds one second and leaves
            // 0.2.
            m_timer += deltaTime;
            if (m_timer >= 1.0f)
            {
                m_timer--;
                Seconds++;

                // Seconds and minutes roll over at 60; hours have no upper bound.
                if (Seconds >= 60)
                {
                    Seconds -= 60;
                    Minutes++;

                    if (Minutes >= 60)
                    {
                        Minutes -= 60;
                        Hours++;
                    }
                }
            }

        }
    }
}
