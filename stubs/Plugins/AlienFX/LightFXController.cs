// Stand-in of the AlienFX managed wrapper: one notebook device that records the lights set on it.
using System.Collections.Generic;
using System.Text;

namespace AlienFXManagedWrapper
{
    public enum LFX_Result
    {
        LFX_Success,
        LFX_Failure,
        LFX_Error_NoDevs
    }

    public enum LFX_DeviceType
    {
        LFX_DEVTYPE_UNKNOWN,
        LFX_DEVTYPE_NOTEBOOK,
        DEVTYPE_NotebookReal = LFX_DEVTYPE_NOTEBOOK
    }

    public enum LFX_Position : uint
    {
        LFX_Position_LeftZone1 = 0x1,
        LFX_Position_RightZone1 = 0x2,
        LFX_Position_All = 0x07FFFFFF,
        LFX_ALL = LFX_Position_All
    }

    public interface ILightFXController
    {
        LFX_Result LFX_Initialize();
        LFX_Result LFX_Reset();
        LFX_Result LFX_Update();
        LFX_Result LFX_Light(LFX_Position position, uint color);
        LFX_Result LFX_GetDeviceDescription(uint devIndex, StringBuilder description, uint descSize, ref LFX_DeviceType devType);
    }

    public class LightFXController : ILightFXController
    {
        // What the device was told, for the tests: each light set (position, ARGB colour) in order, and the resets.
        public static readonly List<KeyValuePair<LFX_Position, uint>> Lights = new List<KeyValuePair<LFX_Position, uint>>();
        public static int Resets;

        public LFX_Result LFX_Initialize()
        {
            return LFX_Result.LFX_Success;
        }

        public LFX_Result LFX_Reset()
        {
            Resets++;
            return LFX_Result.LFX_Success;
        }

        /// <summary>
        /// Does nothing here, while the real LFX_Update sends the pending light changes to the
        /// device.
        /// </summary>
        public LFX_Result LFX_Update()
        {
            return LFX_Result.LFX_Success;
        }

        public LFX_Result LFX_Light(LFX_Position position, uint color)
        {
            lock (Lights)
            {
                Lights.Add(new KeyValuePair<LFX_Position, uint>(position, color));
            }
            return LFX_Result.LFX_Success;
        }

        /// <summary>
        /// Reports exactly one device, index 0, always a notebook, whatever hardware is present.
        /// </summary>
        public LFX_Result LFX_GetDeviceDescription(uint devIndex, StringBuilder description, uint descSize, ref LFX_DeviceType devType)
        {
            if (devIndex != 0)
            {
                return LFX_Result.LFX_Error_NoDevs;
            }
            description.Append("AlienFX notebook (stand-in)");
            devType = LFX_DeviceType.LFX_DEVTYPE_NOTEBOOK;
            return LFX_Result.LFX_Success;
        }
    }
}
