namespace LANNOLOR.FloodMapping.Data
{
    /// <summary>
    /// One file that the setup can use. Item 0 marks a river result; an Item greater than 0 marks
    /// an item of a 2D grid or mesh file.
    /// </summary>
    public class OptionItem
    {
        public string ID { get; set; }
        public string FileName { get; set; }
        public string DisplayName { get; set; }
        public string ObjectID { get; set; }
        public int Item { get; set; }
    }

    /// <summary>
    /// The engine's process priority, as EngineLauncher.PrcPriority gives and takes it.
    /// </summary>
    public enum Process_priority
    {
        IDLE,
        BELOW_NORMAL,
        NORMAL,
        ABOVE_NORMAL,
        HIGH,
        REALTIME
    }
}
