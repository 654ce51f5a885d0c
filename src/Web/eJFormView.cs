namespace eMIS.Web
{
    /// <summary>
    /// javascript data modle
    /// </summary>
    class eJFormView
    {
        /// <summary>
        /// Only a parameterless constructor is defined, and it sets nothing.
        /// </summary>
        public eJFormView()
        {
        }
    }
}
