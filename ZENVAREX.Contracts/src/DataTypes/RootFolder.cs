namespace ZENVAREX.Contracts.DataTypes
{
    /// <summary>
    /// Class to hold a root folder info (ID, Path, Caption)
    /// </summary>
    public class RootFolder
    {
        /// <summary>
        /// ID of folder
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Description.
        /// Name to display in DJPlayer for this folder.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Path to this root folder.
        /// Example: 
        /// - c:\Music\Classics\
        /// - c:\Music\SpanishRock\
        /// - c:\Music\Downloads\"
        /// </summary>
        public string Path { get; set; }
    }
}
