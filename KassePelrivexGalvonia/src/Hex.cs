using System;

namespace KassePelrivexGalvonia
{
    /// <summary>
    /// Hex text of card data. From bytes: two upper-case digits per byte in array order, so 0x10,
    /// 0x2A gives "102A". From a number: the value in upper-case hex, padded with zeros to the
    /// given digits. ToUInt gives the value of the hex text.
    /// </summary>
    public class Hex
    {
        private readonly string hexText;

        public Hex(byte[] bytes)
        {
            hexText = BitConverter.ToString(bytes).Replace("-", "");
        }

        public Hex(int value, int digits)
        {
            hexText = value.ToString("X" + digits);
        }

        public Hex(string hexText)
        {
            this.hexText = hexText;
        }

        public uint ToUInt()
        {
            return Convert.ToUInt32(hexText, 16);
        }

        public override string ToString()
        {
            return hexText;
        }
    }
}
