using System;

namespace Button_Matrix
{
    /// <summary>
    /// Holds a single resistor and links to the next one to form a chain.  The name
    /// specifies the resistor in the chain.  The iteration runs from the rightmost resistor
    /// to the left.  (Right changes first.)
    /// </summary>
    public class classResistor
    {
        public enum enuTypeResistor
        {
            X,
            Y,
            Common,

            /// <summary>
            /// This is a count sentinel that sizes the change-flag array. It must stay last so that
            /// X, Y and Common index the array at 0, 1 and 2.
            /// </summary>
            _numTypeResistor
        }

        /// <summary>
        /// Returns whether that resistor is among those changed.
        /// </summary>
        public static bool XChanged { get { return bolResistorsChanged[(int)enuTypeResistor.X]; } }
        public static bool YChanged { get { return bolResistorsChanged[(int)enuTypeResistor.Y]; } }
        public static bool CommonChanged { get { return bolResistorsChanged[(int)enuTypeResistor.Common]; } }

        /// <summary>
        /// Called to clear out and claim any new changes to the resistors before testing combinations.
        /// </summary>
        public static void ResistorsChanged_Reset()
        {
            // A fresh array clears every flag at once. Any Value set after this call marks its
            // type again.
            bolResistorsChanged = new bool[(int)enuTypeResistor._numTypeResistor];
        }

        /// <summary>
        /// Type of resistor this is for indexing reasons.  Used to indicate
        /// which resistor has changed.
        /// </summary>
        public enuTypeResistor eTypeResistor
        {
            get
            {
                return _eTypeResistor;
            }
            set
            {
                _eTypeResistor = value;
            }
        }
        private enuTypeResistor _eTypeResistor = enuTypeResistor.Common;

        /// <summary>
        /// Starting seed point for starting the resistor iteration.  This needs to be reset
        /// to the Min value after including the range of possible resistors.
        /// </summary>
        public double Middle
        {
            get
            {
                return dblMiddle;
            }
            set
            {
                dblMiddle = value;
                // Raises Middle to at least dblRange. The recursive set runs only once, because
                // the second pass no longer meets the condition. Seed 0 gives Middle 1, Min 0 and
                // Max 3, so the values are 0, 1 and 2.
                if (Middle < dblRange) Middle = dblRange;

            }
        }

        /// <summary>
        /// The min value a resistor can be.  Based on Middle and dblRange, and never below 0
        /// (0 == a short circuit).
        /// </summary>
        public double Min
        {
            get
            {
                if (Middle - dblRange < 0)
                    return 0;
                else
                    return Middle - dblRange;
            }
        }

        /// <summary>
        /// The max value a resistor can be based on Middle + the range
        /// + 1 for exclusion.  Max itself is not inclusive.
        /// </summary>
        public double Max
        {
            get
            {
                return Middle + dblRange + 1;
            }
        }

        /// <summary>
        /// Current value of the resister.
        /// </summary>
        public double Value
        {
            get
            {
                return dblValue;
            }
            set
            {
                dblValue = value;
                bolResistorsChanged[(int)eTypeResistor] = true;
            }
        }

        /// <summary>
        /// Name of the resistor in the chain.
        /// </summary>
        public string Name { get { return strName; } }

        //Data
        private double dblMiddle = -1;
        private double dblValue = 1;
        public classResistor next = null;
        private string strName = "";
        private static bool[] bolResistorsChanged = new bool[(int)enuTypeResistor._numTypeResistor];

        private static double dblRange = 1;



        //Methods

        /// <summary>
        /// Create resistor with a name and a seed for its starting value.
        /// </summary>
        public classResistor(string Name, double dblSeed)
        {
            strName = Name;
            Middle = dblSeed;
            // The type is still the Common default at this point, so this sets the Common flag
            // whatever the type is assigned later.
            Value = Min;
        }

        /// <summary>
        /// Step onto next value on through the run.  Returns whether there is another value that can
        /// be used from the series on the next call or not.
        /// 
        /// On wrapping from Max back to Min the next resistor in the chain is stepped.
        /// </summary>
        public bool inc()
        {
            // Changes the value through the property so that this resistor's type is flagged as
            // changed. Wrapping back to Min flags it as well.
            Value++;

            // Max is exclusive. With range 1 each resistor takes 2 * range + 1 values before it
            // wraps.
            if (dblValue >= Max)
            {
                Value = Min;
                // Carries the step into the next resistor. The chain reports false only when its
                // last resistor wraps, which means every combination has been visited.
                if (next != null) return next.inc();
                else return false;
            }
            else return true;
        }
        /// <summary>
        /// Seed something else into the the place in the nth position.
        /// </summary>
        public void Seed(double dblSeed)
        {
            // Scales the seed by GrowthRate and rounds half up, so a product of 4.5 becomes Middle
            // 5, giving values 4, 5 and 6 when the range is 1.
            Middle = Math.Floor(formButtonMatrixResistanceCalculator_2.GrowthRate * dblSeed + .5);
            // Resetting to Min marks this type as changed, just as a step does.
            Value = Min;
        }
    }
}
