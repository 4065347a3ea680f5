namespace C1.Win.Command
{
    /// <summary>
    /// A pair of objects.
    /// </summary>
    public class Pair
    {
        /// <summary>
        /// The first object of the pair.
        /// </summary>
        public object First
        {
            get
            {
                return _first;
            }
            set
            {
                _first = value;
            }
        }

        /// <summary>
        /// The second object of the pair.
        /// </summary>
        public object Second
        {
            get
            {
                return _second;
            }
            set
            {
                _second = value;
            }
        }

        /// <summary>
        /// Either slot may hold null, and neither the constructors nor the setters check or copy
        /// the value.
        /// </summary>
        object _first, _second;

        /// <summary>
        /// Empty constructor
        /// </summary>
        public Pair()
        {
            // A Pair made this way has both slots null until they are set.
            _first = null;
            _second = null;
        }

        /// <summary>
        /// New Pair of objects
        /// </summary>
        /// <param name="first">The first object of the pair</param>
        /// <param name="second">The second object of the pair</param>
        public Pair(object first, object second)
        {
            _first = first;
            _second = second;
        }
    }

}
