namespace App.Reporting
{
    using System;

    /// <summary>
    /// Pairs a kind code with a detail number that is only set for Numeric kinds.
    /// </summary>
    public class ResponseKind
    {
        public const int Blank = 0;
        public const int Numeric = 2;
        public const int Choice = 3;
        public const int Text = 4;
        public const int Date = 5;
        public const int Boolean = 6;

        private int kind;
        private int detail;

        private ResponseKind(int kind)
        {
            this.kind = kind;
        }

        private ResponseKind(int kind, int detail)
        {
            this.kind = kind;
            this.detail = detail;
        }

        public static ResponseKind FromKind(int kind)
        {
            // Numeric is refused here; it is only built through FromChoice, with its detail.
            if (kind != Blank && kind != Text && kind != Choice && kind != Date && kind != Boolean)
            {
                throw new ArgumentException(StringResources.ReadString(37135) + kind);
            }

            return new ResponseKind(kind);
        }

        public static ResponseKind FromChoice(int detail)
        {
            return new ResponseKind(Numeric, detail);
        }

        public int Kind
        {
            get { return kind; }
        }

        public int Detail
        {
            get { return detail; }
        }

        /// <summary>
        /// Non-Numeric kinds give just the kind number. Numeric gives the kind, a resource
        /// separator and the detail, so 2 with detail 7 reads "2", the separator, then "7".
        /// </summary>
        public string Label
        {
            get
            {
                string label = kind.ToString();
                if (kind == Numeric)
                {
                    label = label + StringResources.ReadString(37174) + detail;
                }

                return label;
            }
        }
    }
}
