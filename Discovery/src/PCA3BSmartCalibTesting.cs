/*
 * Diagnostic helpers that write calibration payload sizes and sensor data to Trace output. Each
 * method stands alone and sends nothing to a device.
 */
using System.Diagnostics;

namespace Discovery
{
    public class PCA3BSmartCalibTesting
    {
        public static void PrintPayloadSize_PCA3BSmartCalibValue()
        {
            int singleInpSiz = PCA3BSmartCalibSingleInput.GetSize();
            int doubleInpSiz = PCA3BSmartCalibDoubleInput.GetSize();
            // The payload size reported below is this maximum plus one byte, counted for the
            // measure type field, as the trace text states.
            int maxStaticCalibValueSize = PCA3BSmartCalibValueData.GetMaxSize();
            Trace.WriteLine("PCA3BSmartCalibValueData: sgl=" + singleInpSiz.ToString() +
                " dbl=" + doubleInpSiz.ToString() + " max=" + maxStaticCalibValueSize.ToString());
            Trace.WriteLine("PCA3BSmartCalibValuePayload: siz=" +
                (maxStaticCalibValueSize+1).ToString() + " including MeasureType.");
        }

        public static void PrintPayloadSize_PCA3BSmartElecCalibValue()
        {
            int calibCommonSiz = PCA3BSmartElecCalibCommon.GetSize();
            int calibTempSiz = PCA3BSmartElecCalibTemp.GetSize();
            int doubleInpSiz = PCA3BSmartElecCalibDoubleInput.GetSize();
            // As above, the printed payload size adds one byte to the largest electrical
            // calibration block to account for the measure type.
            int maxElecCalibValueSize = PCA3BSmartElecCalibValueData.GetMaxSize();
            Trace.WriteLine("PrintPCA3BSmartElecCalibValueData: comn=" + calibCommonSiz.ToString() + 
                " temp=" + calibTempSiz.ToString() + 
                "  dbl=" + doubleInpSiz.ToString() + "  max=" + maxElecCalibValueSize.ToString());
            Trace.WriteLine("PCA3BSmartElecCalibValuePayload: siz=" +
                (maxElecCalibValueSize + 1).ToString() + " including MeasureType.");
        }

        public static void PrintPCA3BSmartCalibData(PCA3BSmartCalibData sensorData)
        {
            // The calibration strings are wrapped in single quotes so that empty or space-padded
            // values stay visible in the trace.
            Trace.WriteLine("PCA3BSmartCalibData: " + 
                "bsData.BSmartSensorId=" + sensorData.BSmartSensorId.ToString() +
                " bsData.BSmartCalib='" + sensorData.BSmartCalib + 
                "' bsData.BSmartFromCalibData='" + sensorData.BSmartFromCalibData + "'");
        }

        public static void PrintPCA3BSmartSensorData(PCA3BSmartSensorData sensorData)
        {
            Trace.WriteLine("PCA3BSmartSensorData:");
            // The layout of this multi-line dump is left entirely to FormatContents.
            Trace.WriteLine(sensorData.FormatContents());
        }
    }
}
