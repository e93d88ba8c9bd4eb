// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes: the game only names the namespace (a using line);
// ObscuredInt keeps its value as a plain int (no encoding).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int value;
        ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }
        public override string ToString() { return value.ToString(); }
    }
}
