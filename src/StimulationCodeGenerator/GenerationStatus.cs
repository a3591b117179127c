namespace torneTec.SystemDesk.Components.StimulationCodeGenerator
{
    /// <summary>
    /// The status of a stimulation code generation.
    /// </summary>
    public enum GenerationStatus
    {
        /// <summary>
        /// Nothing was generated.
        /// </summary>
        None,

        /// <summary>
        /// The files were generated.
        /// </summary>
        Success,

        /// <summary>
        /// The generation was aborted by errors.
        /// </summary>
        Aborted
    }
}
