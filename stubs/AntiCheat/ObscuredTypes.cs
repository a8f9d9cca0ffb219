// Stand-in for Anti-Cheat Toolkit's ObscuredInt and ObscuredBool: values kept XOR-masked, used as int and bool.
namespace CodeStage.AntiCheat.ObscuredTypes {
    public struct ObscuredInt {
        const int Mask = 0x5A3C96E1;
        int key, hidden;

        public ObscuredInt(int value) {
            key = Mask;
            hidden = value ^ Mask;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hidden ^ value.key; }
        public static ObscuredInt operator ++(ObscuredInt value) { return (int)value + 1; }
        public static ObscuredInt operator --(ObscuredInt value) { return (int)value - 1; }
    }

    public struct ObscuredBool {
        const byte Mask = 0xA5;
        byte key, hidden;

        public ObscuredBool(bool value) {
            key = Mask;
            hidden = (byte)((value ? 1 : 0) ^ Mask);
        }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return (value.hidden ^ value.key) != 0; }
    }
}
