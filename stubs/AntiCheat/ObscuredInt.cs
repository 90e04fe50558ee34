// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (an int kept XORed with a random key).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        // default(ObscuredInt): key 0 and hidden 0, which reads 0.
        int cryptoKey;
        int hiddenValue;

        ObscuredInt(int value)
        {
            cryptoKey = Random.Shared.Next(int.MinValue, int.MaxValue);
            hiddenValue = value ^ cryptoKey;
        }

        int Decrypt()
        {
            return hiddenValue ^ cryptoKey;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Decrypt();
        }

        public override string ToString()
        {
            return Decrypt().ToString();
        }
    }
}
