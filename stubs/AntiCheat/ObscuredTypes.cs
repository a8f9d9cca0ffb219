// Stand-in for Anti-Cheat Toolkit's ObscuredInt and ObscuredBool: used as int and bool.
namespace CodeStage.AntiCheat.ObscuredTypes {
    public struct ObscuredInt {
        /// <summary>
        /// Stored plainly here; Anti-Cheat Toolkit keeps the value encrypted in memory.
        /// </summary>
        int value;

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt { value = value }; }
        public static implicit operator int(ObscuredInt value) { return value.value; }
        public static ObscuredInt operator --(ObscuredInt value) { return value.value - 1; }
    }

    public struct ObscuredBool {
        bool value;

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool { value = value }; }
        public static implicit operator bool(ObscuredBool value) { return value.value; }
    }
}
