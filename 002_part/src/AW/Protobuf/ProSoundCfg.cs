namespace AW.Protobuf
{
    // Sound messages read and written by UnitySerialize (fields and numbers as it uses them).
    public class ProSoundCfg
    {
        public int ID;          // 1
        public string name;     // 2
        public float vol;       // 3
    }

    public class ProSoundFamily
    {
        public ProSoundCfg[] F; // 1
    }

    public class ProConfig
    {
        public OP op;           // 1
    }

    public enum OP
    {
        /// <summary>
        /// OP names only 0, the default every enum field must have; other values still pass through
        /// undeclared.
        /// </summary>
        _ = 0
    }
}
