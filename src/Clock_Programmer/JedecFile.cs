using System;
using System.Collections.Generic;

namespace Clock_Programmer
{
    /// <summary>
    /// A JEDEC fuse file (JESD3-C): the details of its design specification and its fuse checksum.
    /// </summary>
    public class JedecFile
    {
        public string DbType;
        public string Device;
        public string Package;
        public string SupportedDevice;
        public string[] SupportedDevices;
        public int Checksum;

        /// <summary>
        /// Reads the fields between STX and ETX, which end in '*'. Throws FormatException with the
        /// reason when the text is not a JEDEC file or its C field differs from the fuse checksum.
        /// </summary>
        public static JedecFile Parse(string text)
        {
            int stx = text.IndexOf('\x02');
            int etx = stx < 0 ? -1 : text.IndexOf('\x03', stx);
            if (etx < 0)
            {
                throw new FormatException("not a JEDEC file (no STX or ETX)");
            }
            string[] fields = text.Substring(stx + 1, etx - stx - 1).Split('*');

            JedecFile jed = new JedecFile();
            jed.DbType = Header(fields[0], "DB Type");
            jed.Device = Header(fields[0], "Device");
            jed.Package = Header(fields[0], "Package");
            jed.SupportedDevice = Header(fields[0], "Supported Device");
            jed.SupportedDevices = Array.ConvertAll(
                jed.SupportedDevice.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), s => s.Trim());

            int fuseCount = -1;
            int fileChecksum = -1;
            char defaultFuse = '0';
            List<string> links = new List<string>();
            for (int i = 1; i < fields.Length; i++)
            {
                string field = fields[i].Trim();
                if (field.StartsWith("QF"))
                {
                    fuseCount = int.Parse(field.Substring(2));
                }
                else if (field.StartsWith("F"))
                {
                    defaultFuse = field[1];
                }
                else if (field.StartsWith("L"))
                {
                    links.Add(field.Substring(1));
                }
                else if (field.StartsWith("C"))
                {
                    fileChecksum = Convert.ToInt32(field.Substring(1), 16);
                }
            }
            if (fuseCount < 0)
            {
                throw new FormatException("no QF field (fuse count)");
            }

            // Fuses that no L field sets keep the F state; an L field sets one fuse per digit from
            // its first fuse number on.
            char[] fuses = new string(defaultFuse, fuseCount).ToCharArray();
            foreach (string link in links)
            {
                string[] parts = link.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                int fuse = int.Parse(parts[0]);
                foreach (char digit in parts[1])
                {
                    if (!char.IsWhiteSpace(digit))
                    {
                        fuses[fuse++] = digit;
                    }
                }
            }

            // The sum of the bytes that hold the fuses eight to a byte, fuse k in bit (k mod 8).
            for (int k = 0; k < fuses.Length; k++)
            {
                if (fuses[k] == '1')
                {
                    jed.Checksum += 1 << (k % 8);
                }
            }
            jed.Checksum &= 0xFFFF;
            if (fileChecksum >= 0 && fileChecksum != jed.Checksum)
            {
                throw new FormatException(string.Format(
                    "checksum mismatch: file C{0:X4}, fuses {1:X4}", fileChecksum, jed.Checksum));
            }
            return jed;
        }

        /// <summary>
        /// The value of a "Name: value" line of the design specification, or "" when it is missing.
        /// </summary>
        static string Header(string specification, string name)
        {
            foreach (string line in specification.Split('\n'))
            {
                if (line.Trim().StartsWith(name + ":"))
                {
                    return line.Trim().Substring(name.Length + 1).Trim();
                }
            }
            return "";
        }
    }
}
