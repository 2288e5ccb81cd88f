/*
 * Holds the summary of one answer option: its text, a count, a percentage, a bullet label and
 * points, plus a list of AnswerDetail entries. The constructor checks its string arguments and
 * fixes every value except GroupAnswers, which is the only property with a public setter and can
 * be replaced after construction.
 */
namespace App.Reporting {
    using System;
    using System.Collections.Generic;

    public class AnswerSummary
    {
        private string text;
        private int count;
        private double percentage;
        private string bullet;
        private List<AnswerDetail> groupAnswers;
        private double points;

        /// <summary>
        /// Text may be empty but not null, while bullet must be neither null nor empty. Count,
        /// percentage and points are stored as given, so negative or out-of-range values pass.
        /// </summary>
        public AnswerSummary(string text, int count, double percentage, 
            string bullet, double points)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (bullet == null)
            {
                throw new ArgumentNullException("bullet");
            }
            if (string.Empty.Equals(bullet))
            {
                throw new ArgumentException("bullet");
            }
            this.Text = text;
            this.Count = count;
            this.Percentage = percentage;
            this.Bullet = bullet;
            this.Points = points;
            // Starts as an empty list so callers can add details at once without a null check.
            this.GroupAnswers = new List<AnswerDetail>();
        }

        public string Text
        {
            get
            {
                return this.text;
            }

            private set
            {
                this.text = value;
            }
        }
        public int Count
        {
            get
            {
                return this.count;
            }

            private set
            {
                this.count = value;
            }
        }
        public double Percentage
        {
            get
            {
                return this.percentage;
            }

            private set
            {
                this.percentage = value;
            }
        }
        public string Bullet
        {
            get
            {
                return this.bullet;
            }

            private set
            {
                this.bullet = value;
            }
        }
        public List<AnswerDetail> GroupAnswers
        {
            get
            {
                return this.groupAnswers;
            }

            // Unlike the other setters this one is public, so callers may swap in another list or
            // null.
            set
            {
                this.groupAnswers = value;
            }
        }
        public double Points
        {
            get
            {
                return this.points;
            }

            private set
            {
                this.points = value;
            }
        }
    }
}
