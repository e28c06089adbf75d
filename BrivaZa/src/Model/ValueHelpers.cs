/*
 * Maps derived-value names to readings, statuses, unit labels and display strings for the gas,
 * temperature and combustion values held in PCA400DerivedValues. DerivedValuesHelper switches on
 * its string constants. GetValue and GetStatus pick a field, taking Zaltero or Sieg equation
 * outputs according to JalnolixEquations. FormatDerivedValue calls both and passes the pair to a
 * FormatDV routine. FormatDV converts units, raises overrange, and turns each non-good status into
 * a fixed placeholder, printing numbers in en-US culture. InstrumentInformation is a separate
 * holder for device details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Discovery;

namespace BrivaZa.Model
{
	/// <summary>
	/// Each method throws ArgumentException for a name its switch does not list. GetUnits lists
	/// fewer names than the others, so BoilerTemp, for example, has a value and a display string
	/// but no unit label.
	/// </summary>
	public class DerivedValuesHelper
	{
		public const string O2 = "O2";
		public const string CO = "CO";
		public const string CO2 = "CO2";
		public const string TStack = "T-Stack";
		public const string TAir = "T-Air";
		public const string NO = "NO";
		public const string Flow = "Flow";
		public const string NOx = "NOx";
		public const string NO2 = "NO2";
		public const string SO2 = "SO2";
		/// <summary>
		/// The names ending in (#) read the CO_O2, NO_O2, NO2_O2, SO2_O2 and NOX_O2 fields.
		/// GetUnits labels them in ppm whatever pollution unit is chosen.
		/// </summary>
		public const string SO2n = "SO2(#)";
		public const string COn = "CO(#)";
		public const string NOn = "NO(#)";
		public const string NO2n = "NO2(#)";
		public const string NOxn = "NOx(#)";
		public const string Eff = "Eff";
		public const string EA = "EA";
		public const string Lambda = "Lambda";
		public const string CO_CO2 = "CO/CO2";
		public const string QA = "QA";
		public const string Eta = "Eta";
		public const string CO2Max = "CO2Max";
		public const string BoilerTemp = "BoilerTemp";
		public const string OilDerive = "OilDerive";
		public const string AvgSmoke = "AvgSmoke";
		public const string Press = "Pressure";
		public const string DeltaT = "DeltaT";

		/// <summary>
		/// Default list of 16 names. It leaves out Flow, Lambda, QA, Eta, CO/CO2, CO2Max,
		/// BoilerTemp, OilDerive, AvgSmoke, Pressure and DeltaT. The (#) entries are built by
		/// concatenation and equal the COn-style constants, so the switches below match them.
		/// </summary>
		private static readonly List<string> _dvItems = new List<string>()
		{
			   O2 , CO , NO , NO2 , NOx, SO2, TStack ,TAir ,Eff,CO2 ,EA ,CO + "(#)" ,NO + "(#)" ,NO2 + "(#)" ,SO2 + "(#)", NOx + "(#)"
		};

		public static List<string> CreateDerivedValueNames()
		{
			// Returns a fresh copy, so a caller can reorder or trim its list without altering the
			// shared static one.
			return new List<string>(_dvItems);
		}

		public static double GetValue(PCA400DerivedValues dv, string name)
		{
			// Names whose source depends on the equation set (EA, Lambda, QA, Eta, CO/CO2, CO2Max)
			// leave this at 0 when the other set is active.
			double val = 0;
			switch (name)
			{
				case O2:
					val = dv.O2.Data;
					break;
				case CO:
					val = dv.CO.Data;
					break;
				case NO:
					val = dv.NO.Data;
					break;
				case NO2:
					val = dv.NO2.Data;
					break;
				case NOx:
					// NOx returns the estimate field. FormatDerivedValue builds its NOx text from
					// the NO and NO2 strings instead of from this value.
					val = dv.EstimateNOx;
					break;
				case SO2:
					val = dv.SO2.Data;
					break;
				case TStack:
					val = dv.Tstack.Data;
					break;
				case TAir:
					val = dv.Tair.Data;
					break;
				case Eff:
					// With JalnolixEquations false, efficiency is Eta less the fuel's CoefLH,
					// clamped so it never goes below 0.
					if (dv.JalnolixEquations) val = dv.CombustEqnOutputs.Zaltero.Eff.Data;
					else
					{
						var fuelData = new Fuel_Sieg(dv.FuelCoef.Data);
						val = dv.CombustEqnOutputs.Sieg.Eta - fuelData.CoefLH;
						val = Math.Max(val, 0);
					}
					break;
				case CO2:
					if (dv.JalnolixEquations) val = dv.CombustEqnOutputs.Zaltero.CO2;
					else val = dv.CombustEqnOutputs.Sieg.CO2;
					break;
				case COn:
					val = dv.CO_O2;
					break;
				case NOn:
					val = dv.NO_O2;
					break;
				case NO2n:
					val = dv.NO2_O2;
					break;
				case SO2n:
					val = dv.SO2_O2;
					break;
				case NOxn:
					val = dv.NOX_O2;
					break;
				case AvgSmoke:
					val = dv.SmokeAverage;
					break;
				case OilDerive:
					val = dv.OilDerivative;
					break;
				case BoilerTemp:
					val = dv.BoilerTemp;
					break;
				case Press:
					val = dv.Pressure;
					break;
				case DeltaT:
					val = dv.DeltaT;
					break;
				case Flow:
					val = dv.FlowRate;
					break;
				case EA:
					if (dv.JalnolixEquations) val = dv.CombustEqnOutputs.Zaltero.EA;
					break;

				case Lambda:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.Lambda;
					break;
				case QA:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.QA;
					break;
				case Eta:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.Eta;
					break;
				case CO_CO2:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.COReftoCO2;
					break;
				case CO2Max:
					// CO2Max comes from the fuel's coefficient data, not from a measured gas.
					if (!dv.JalnolixEquations) val = new Fuel_Sieg(dv.FuelCoef.Data).CoefCO2Max;
					break;

				default:
					throw new ArgumentException("Invalid derived value name", name);
			}

			return val;
		}

		public static ReadingStatus GetStatus(PCA400DerivedValues dv, string name)
		{
			// Starts as RS_BAD, so a name that belongs only to the inactive equation set reports
			// bad.
			ReadingStatus val = ReadingStatus.RS_BAD;
			switch (name)
			{
				case O2:
					val = dv.Status.O2Status;
					break;
				case CO:
					val = dv.Status.COStatus;
					break;
				case NO:
					val = dv.Status.NOStatus;
					break;
				case NO2:
					val = dv.Status.NO2Status;
					break;
				case NOx:
					val = dv.Status.NOX_O2Status;
					break;
				case SO2:
					val = dv.Status.SO2Status;
					break;
				case TStack:
					val = dv.Status.TstackStatus;
					break;
				case TAir:
					val = dv.Status.TairStatus;
					break;
				case Eff:
					{
						if (dv.JalnolixEquations) val = dv.CombustEqnOutputs.Zaltero.Status.EffStatus;
						else val = dv.CombustEqnOutputs.Sieg.Status.EtaStatus;
					}
					break;
				case CO2:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.Status.CO2Status;
					else val = dv.CombustEqnOutputs.Zaltero.Status.CO2Status;
					break;
				case COn:
					val = dv.Status.CO_O2Status;
					break;
				case NOn:
					val = dv.Status.NO_O2Status;
					break;
				case NO2n:
					val = dv.Status.NO2_O2Status;
					break;
				case SO2n:
					val = dv.Status.SO2_O2Status;
					break;
				case NOxn:
					val = dv.Status.NOX_O2Status;
					break;
				case AvgSmoke:
					val = dv.Status.AvgSmokeStatus;
					break;
				case OilDerive:
					val = dv.Status.OilDerivativeStatus;
					break;
				case BoilerTemp:
					val = dv.Status.BoilerTemperatureStatus;
					break;
				case Press:
					val = dv.Status.PressureStatus;
					break;
				case DeltaT:
					val = dv.Status.DeltaTStatus;
					break;
				case Flow:
					val = dv.Status.FlowRateStatus;
					break;
				case EA:
					if (dv.JalnolixEquations) val = dv.CombustEqnOutputs.Zaltero.Status.EAStatus;
					break;

				case Lambda:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.Status.LamdaStatus;
					break;
				case QA:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.Status.QAStatus;
					break;
				case Eta:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.Status.EtaStatus;
					break;
				case CO_CO2:
					if (!dv.JalnolixEquations) val = dv.CombustEqnOutputs.Sieg.Status.COReftoCO2Status;
					break;
				case CO2Max:
					// CO2Max is a fuel coefficient, so it is reported good whenever the Sieg set
					// is active.
					if (!dv.JalnolixEquations) val = ReadingStatus.RS_GOOD;
					break;

				default:
					throw new ArgumentException("Invalid derived value name", name);
			}

			return val;
		}

		/// <summary>
		/// Returns only the label text; Lambda and CO/CO2 are unitless. Only the five plain
		/// pollutant names follow pollUnits.
		/// </summary>
		public static string GetUnits(string name, TemperatureUnits tempUnits, PollutionUnits pollUnits, PressureUnits pressUnits)
		{
			string units;
			switch (name)
			{
				case Lambda:
				case CO_CO2:
					units = "";
					break;

				case O2:
				case Eff:
				case EA:
				case CO2:
				case QA:
				case Eta:
					units = "%";
					break;

				case TStack:
				case TAir:
					// Temperature labels follow the chosen unit, e.g. Celsius gives °C.
					units = FormatDV.GetTempUnits(tempUnits);
					break;

				case CO:
				case NO:
				case NO2:
				case NOx:
				case SO2:
					units = FormatDV.GetPollutionUnits(pollUnits);
					break;

				case COn:
				case NOn:
				case NO2n:
				case SO2n:
				case NOxn:
					units = FormatDV.GetPollutionUnits(PollutionUnits.PartsPerMillion);
					break;

				case Flow:
					// Flow is labelled LPM, matching FormatDerivedValue, which divides the raw
					// flow by 1000 before printing.
					units = "LPM";
					break;

				default:
					throw new ArgumentException("Invalid derived value name", name);
			}

			return units;
		}

		/// <summary>
		/// Reads value and status once, then formats per name. Names tied to the inactive equation
		/// set fall through with an empty string, not a placeholder. fNOxFactor matters only when
		/// NOx is estimated from NO alone.
		/// </summary>
		public static string FormatDerivedValue(PCA400DerivedValues dv,
			string name, PollutionUnits pollutionUnits,
			TemperatureUnits temperatureUnits, float fNOxFactor = 1,
			PressureUnits pressureUnits = PressureUnits.InchesOfWaterColumn)
		{
			string strDV = "";
			float dvVal = (float)GetValue(dv, name);
			ReadingStatus dvStatus = GetStatus(dv, name);
			Fuel_Sieg fuelCoefS = null;
			if (!dv.JalnolixEquations) fuelCoefS = new Fuel_Sieg(dv.FuelCoef.Data);
			else new Fuel_Zaltero(dv.FuelCoef.Data);
			// In ppm, NO and NO2 readings at or below 50 get a one-decimal format: 42.37 prints as
			// 42.4, while 51 prints as 51. The test uses the raw ppm value before any conversion.
			bool bUse50ppmFormat = pollutionUnits == PollutionUnits.PartsPerMillion && dvVal <= 50;

			switch (name)
			{
				case O2:
					strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_O2);
					break;
				case CO:
					strDV = FormatDV.FormatPollution(dvVal, dvStatus,
						FormatDV.MOLECULAR_WEIGHT_CO, pollutionUnits, dv, FormatDV.FMT_POL_CO);
					break;
				case NO:
					strDV = FormatDV.FormatPollution(dvVal, dvStatus,
						FormatDV.MOLECULAR_WEIGHT_NO, pollutionUnits, dv,
						bUse50ppmFormat ?
							FormatDV.FMT_POL_NO_50ppm : FormatDV.FMT_POL_NO);
					break;
				case NO2:
					strDV = FormatDV.FormatPollution(dvVal, dvStatus,
						FormatDV.MOLECULAR_WEIGHT_NO2, pollutionUnits, dv,
						bUse50ppmFormat ?
							FormatDV.FMT_POL_NO2_50ppm : FormatDV.FMT_POL_NO2);
					break;
				case NOx:
					{
						// NOx is built by formatting NO and NO2 through this same method and
						// parsing the text back, so both are already unit-converted and rounded.
						// For example, NO 30.24 ppm and NO2 4.96 ppm print as 30.2 and 5.0 and
						// later sum to 35.2.
						string strNO = FormatDerivedValue(dv, DerivedValuesHelper.NO, pollutionUnits, temperatureUnits, fNOxFactor, pressureUnits);
						string strNO2 = FormatDerivedValue(dv, DerivedValuesHelper.NO2, pollutionUnits, temperatureUnits, fNOxFactor, pressureUnits);
						float NO_val; float NO2_val;

						// Parsing uses en-US because FormatReading always prints with en-US, so
						// the decimal point matches. A placeholder such as *** or XXX fails to
						// parse and counts as 0; the statuses passed below decide whether the
						// total is shown.
						System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");
						if (!float.TryParse(strNO, System.Globalization.NumberStyles.Float, cultureInfo, out NO_val)) NO_val = 0;
						if (!float.TryParse(strNO2, System.Globalization.NumberStyles.Float, cultureInfo, out NO2_val)) NO2_val = 0;

						strDV = FormatDV.FormatPollutionNOX(
							NO2_val, NO_val, dv.Status.NO2Status, dv.Status.NOStatus, pollutionUnits,
							FormatDV.FMT_POL_NOX, dv.EstimateNOx > 0, dv, fNOxFactor);
					}
					break;
				case SO2:
					strDV = FormatDV.FormatPollution(dvVal, dvStatus,
						FormatDV.MOLECULAR_WEIGHT_SO2, pollutionUnits, dv,
						FormatDV.FMT_POL_SO2);
					break;
				case TStack:
					strDV = FormatDV.FormatTemperature(dvVal, dvStatus, temperatureUnits, FormatDV.FMT_T_STACK);
					break;
				case TAir:
					strDV = FormatDV.FormatTemperature(dvVal, dvStatus, temperatureUnits, FormatDV.FMT_T_AIR);
					break;
				case Eff:
					// Same clamped Eta minus CoefLH as GetValue, recomputed from the fuel
					// coefficients created above and shown with Eta's status.
					if (!dv.JalnolixEquations)
					{
						float fEff = dv.CombustEqnOutputs.Sieg.Eta - fuelCoefS.CoefLH;
						fEff = (float)(fEff >= 0 ? fEff : 0);
						strDV = FormatDV.FormatReading(fEff, dv.CombustEqnOutputs.Sieg.Status.EtaStatus,
							FormatDV.FMT_SIEG_EFF);
					}
					else strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_ZALTERO_EFF);
					break;
				case CO2:
					if (!dv.JalnolixEquations) strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_ZALTERO_CO2);
					else strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_SIEG_CO2);
					break;
				case COn:
					strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_CO_O2);
					break;
				case NOn:
					strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_NO_O2);
					break;
				case NO2n:
					strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_NO2_O2);
					break;
				case SO2n:
					strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_SO2_O2);
					break;
				case NOxn:
					strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_NOX_O2);
					break;
				case AvgSmoke:
					strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_SMOKE_AVG);
					break;
				case OilDerive:
					// Shown as a yes/no flag, not a number. Any non-good status gives the
					// bad/absent placeholder, a zero reading gives No, and any other value gives
					// Yes.
					if (dv.Status.OilDerivativeStatus != Discovery.ReadingStatus.RS_GOOD)
						strDV = FormatDV.FORMAT_BAD_ABSENT;
					else
						strDV = dv.OilDerivative.Data == 0 ? "No" : "Yes";
					break;
				case BoilerTemp:
					strDV = FormatDV.FormatTemperature(dvVal, dvStatus, temperatureUnits, FormatDV.FMT_BOILER_TEMP);
					break;
				case Press:
					strDV = FormatDV.FormatPressure(dvVal, dvStatus, pressureUnits, FormatDV.FMT_PRESSURE);
					break;
				case DeltaT:
					strDV = FormatDV.FormatTemperatureDelta(dvVal, dvStatus, temperatureUnits, FormatDV.FMT_DELTA_T);
					break;
				case Flow:
					// Scaled down by 1000 and printed with two decimals, so a raw 2500 shows as
					// 2.50.
					dvVal /= 1000.0F;
					strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_FLOW);
					break;
				case EA:
					if (dv.JalnolixEquations)
					{
						strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_ZALTERO_EA);
					}
					break;

				case Lambda:
					if (!dv.JalnolixEquations) strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_SIEG_LAMBDA);
					break;
				case QA:
					if (!dv.JalnolixEquations) strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_SIEG_QA);
					break;
				case Eta:
					if (!dv.JalnolixEquations) strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_SIEG_ETA);
					break;
				case CO_CO2:
					if (!dv.JalnolixEquations) strDV = FormatDV.FormatReading(dvVal, dvStatus, FormatDV.FMT_SIEG_CORefToCO2);
					break;
				case CO2Max:
					// Uses the fuel coefficient with a fixed good status, so this case never shows
					// a placeholder.
					if (!dv.JalnolixEquations) strDV = FormatDV.FormatReading(
						fuelCoefS.CoefCO2Max, ReadingStatus.RS_GOOD, FormatDV.FMT_CO2_MAX);
					break;

				default:
					throw new ArgumentException("Invalid derived value name", name);
			}

			return strDV;
		}
	}

	partial class FormatDV
	{
		/// <summary>
		/// Only RS_GOOD prints the number. Every other listed status maps to a fixed placeholder,
		/// and an unlisted status prints ???. en-US formatting keeps the decimal separator a period
		/// on any machine culture; e.g. 3.456 with format 0.0 gives 3.5.
		/// </summary>
		public static string FormatReading(float fReading, ReadingStatus eStatus, string sFormat)
		{
			System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");

			string strRet;

			switch (eStatus)
			{
				case ReadingStatus.RS_GOOD:
					strRet = fReading.ToString(sFormat, cultureInfo.NumberFormat);
					break;
				case ReadingStatus.RS_ABSENT:
				case ReadingStatus.RS_BAD:
					strRet = FORMAT_BAD_ABSENT;
					break;
				case ReadingStatus.RS_OVERRANGE:
					strRet = FORMAT_OVERRANGE;
					break;
				case ReadingStatus.RS_CANT_CALC:
					strRet = FORMAT_CANT_CALC;
					break;
				default:
					strRet = FORMAT_UNKNOWN;
					break;
			}

			return strRet;
		}

		/// <summary>
		/// Returns the fail text only when the reading is strictly above the limit. A reading equal
		/// to the limit is still printed.
		/// </summary>
		public static string FormatReading(float fReading, float fUpperLimit,
			string sFormat, string sFailString)
		{
			System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");

			if (fReading > fUpperLimit)
				return sFailString;
			else
				return fReading.ToString(sFormat, cultureInfo.NumberFormat);
		}

		/// <summary>
		/// Returns 18.8 when JalnolixEquations is false and 16.0 when it is true.
		/// </summary>
		protected static double GetMaxCombustionO2(bool bJalnolixEquations)
		{
			if (!bJalnolixEquations)
				return 18.8;
			else
				return 16.0;
		}

		/// <summary>
		/// Converts the ppm reading to the chosen units first, passing the status by ref so the
		/// conversion can change it. A readable result at or above 99999.5 would round to six
		/// digits under a 0 format, so it becomes overrange. Format index 1 is used only for
		/// lb/MBtu and index 0 for every other unit.
		/// </summary>
		public static string FormatPollution(float fGasConcPPM, ReadingStatus eStatus, float fMolecularWeight,
			PollutionUnits eUnits, PCA400DerivedValues dv, string[] sFormat)
		{
			float fGasConc = FormatDV.ConvertPollution(fGasConcPPM, ref eStatus, eUnits, fMolecularWeight, dv);

			if (StatusNotBadOrAbsent(eStatus) && fGasConc >= 99999.5)
			{
				eStatus = ReadingStatus.RS_OVERRANGE;
			}

			return FormatDV.FormatReading(fGasConc, eStatus,
				(eUnits == PollutionUnits.PoundsPerMegaBTU) ?
					sFormat[1] :
					sFormat[0]);
		}

		/// <summary>
		/// True for good, overrange and unknown; false for absent, bad and cannot-calculate.
		/// </summary>
		protected static bool StatusNotBadOrAbsent(ReadingStatus eStatus)
		{
			return (eStatus != ReadingStatus.RS_ABSENT && eStatus != ReadingStatus.RS_BAD && eStatus != ReadingStatus.RS_CANT_CALC);
		}

		// this method returns a RD of lower status - to the calling function.
		protected static ReadingStatus AuctioneerReadingStatusTwo(
			ReadingStatus eStatus1,
			ReadingStatus eStatus2
			)
		{
			ReadingStatus eStatus;

			// Priority from worst to best: unknown, bad, absent, cannot-calculate, overrange,
			// good. GOOD with OVERRANGE gives OVERRANGE, and OVERRANGE with ABSENT gives ABSENT.
			if (eStatus1 == ReadingStatus.RS_UNKNOWN || eStatus2 == ReadingStatus.RS_UNKNOWN)
				eStatus = ReadingStatus.RS_UNKNOWN;
			else if (eStatus1 == ReadingStatus.RS_BAD || eStatus2 == ReadingStatus.RS_BAD)
				eStatus = ReadingStatus.RS_BAD;
			else if (eStatus1 == ReadingStatus.RS_ABSENT || eStatus2 == ReadingStatus.RS_ABSENT)
				eStatus = ReadingStatus.RS_ABSENT;
			else if (eStatus1 == ReadingStatus.RS_CANT_CALC || eStatus2 == ReadingStatus.RS_CANT_CALC)
				eStatus = ReadingStatus.RS_CANT_CALC;
			else if (eStatus1 == ReadingStatus.RS_OVERRANGE || eStatus2 == ReadingStatus.RS_OVERRANGE)
				eStatus = ReadingStatus.RS_OVERRANGE;
			else
				eStatus = ReadingStatus.RS_GOOD;

			return eStatus;
		}

		public static string FormatPollutionNOX(float fNO2Value, float fNOValue,
			ReadingStatus eNO2Status, ReadingStatus eNOStatus, PollutionUnits eUnits, string[] sFormat,
			bool bEstimateNOx, PCA400DerivedValues dv, float fNOxFactor)
		{
			bool bNO2StatusRead = StatusNotBadOrAbsent(eNO2Status);
			bool bNOStatusRead = StatusNotBadOrAbsent(eNOStatus);
			float fNoxVal = 0f;
			ReadingStatus eNOxStatus =
				AuctioneerReadingStatusTwo(eNOStatus, eNO2Status);

			// With both readable, the two are summed, e.g. 30.2 plus 5.0 gives 35.2. With NO alone
			// and estimation on, the result is NO times fNOxFactor with NO's own status. Any other
			// case leaves 0 and the combined status, which is a non-good placeholder when NO is
			// unreadable.
			if (bNO2StatusRead && bNOStatusRead)
			{
				fNoxVal = fNO2Value + fNOValue;
			}
			else if (bNOStatusRead)
			{
				if (bEstimateNOx)
				{
					eNOxStatus = eNOStatus;
					fNoxVal = fNOValue * fNOxFactor;
				}
			}
			// Only a good total is checked against the 9999 ceiling, so 10000 becomes overrange
			// while 9999 still prints.
			if (eNOxStatus == ReadingStatus.RS_GOOD)
			{
				if (fNoxVal > 9999)
				{
					eNOxStatus = ReadingStatus.RS_OVERRANGE;
				}
				ConvertPollution(0f, ref eNOxStatus,
					eUnits, 0f, dv);
			}

			// A ppm total at or below 50 switches to the one-decimal format, so 35.2 prints as
			// 35.2 rather than 35.
			if (eUnits == PollutionUnits.PartsPerMillion && fNoxVal <= 50)
			{
				sFormat = FormatDV.FMT_POL_NOX_50ppm;
			}
			return FormatDV.FormatReading(fNoxVal, eNOxStatus,
				(eUnits == PollutionUnits.PoundsPerMegaBTU) ?
					sFormat[1] :
					sFormat[0]
					);

		}

		public static string FormatPressure(float fReading, ReadingStatus eStatus, PressureUnits eUnits, string[] sFormat)
		{
			// The reading is multiplied by the entry at the enum's integer value, so this table's
			// order must match the PressureUnits declaration. A value of 5 or more throws
			// IndexOutOfRangeException. For example, a reading of 2 at index 2 becomes 498.
			float[] fConvert = { 1.0F, 2.49F, 249.0F, 2.49F, 25.4F };

			fReading *= fConvert[(int)eUnits];

			// Pascals use the whole-number format at index 1; all other units use two decimals.
			return FormatReading(fReading, eStatus,
				(eUnits == PressureUnits.Pascals) ?
					sFormat[1] :
					sFormat[0]);
		}

		public static string FormatTemperature(float fReading, ReadingStatus eStatus,
			TemperatureUnits eUnits, string sFormat)
		{
			// Readings arrive in Fahrenheit and are converted only for Celsius: 212 becomes 100
			// and 32 becomes 0.
			if (eUnits == TemperatureUnits.Celsius)
				fReading = (fReading - 32) * (5.0f / 9.0f);

			return FormatReading(fReading, eStatus, sFormat);
		}

		public static string FormatTemperatureDelta(float fReading, ReadingStatus eStatus,
			TemperatureUnits eUnits, string sFormat)
		{
			// A difference has no offset, so only the 5/9 scale applies: an 18 degree Fahrenheit
			// rise shows as 10.0 in Celsius.
			if (eUnits == TemperatureUnits.Celsius)
				fReading *= (5.0f / 9.0f);

			return FormatReading(fReading, eStatus, sFormat);
		}

		public static string GetTempUnits(TemperatureUnits eUnits)
		{
			string strRet;

			// Any unit other than Celsius or Fahrenheit is labelled N/A.
			switch (eUnits)
			{
				case TemperatureUnits.Celsius:
					strRet = "°C";
					break;
				case TemperatureUnits.Fahrenheit:
					strRet = "°F";
					break;
				default:
					strRet = "N/A";
					break;
			}

			return strRet;
		}

		public static string GetPressureUnits(PressureUnits eUnits)
		{
			string strRet;

			// Unlisted pressure units fall to N/A.
			switch (eUnits)
			{
				case PressureUnits.InchesOfWaterColumn:
					strRet = "inwc";
					break;
				case PressureUnits.Millibars:
					strRet = "mB";
					break;
				case PressureUnits.Pascals:
					strRet = "Pa";
					break;
				case PressureUnits.HeptoPascals:
					strRet = "hPa";
					break;
				case PressureUnits.MMH20:
					strRet = "mmH2O";
					break;
				default:
					strRet = "N/A";
					break;
			}

			return strRet;
		}

		public static string GetPollutionUnits(PollutionUnits eUnits)
		{
			string strRet;

			switch (eUnits)
			{
				case PollutionUnits.PartsPerMillion:
					strRet = "ppm";
					break;
				case PollutionUnits.MilligramsPerCubicMeter:
					strRet = "mg/m3";
					break;
				case PollutionUnits.PoundsPerMegaBTU:
					strRet = "lb/MBtu";
					break;
				case PollutionUnits.GramsPerGigaJoule:
					strRet = "g/GJ";
					break;
				default:
					strRet = "N/A";
					break;
			}

			return strRet;
		}

		/// <summary>
		/// Index 0 and any value above 9 fall to the default and give Natural Gas.
		/// </summary>
		public static string GetFuelName(byte nIndex)
		{
			string strRet;

			switch (nIndex)
			{
				case 1:
					strRet = "Oil 2";
					break;
				case 2:
					strRet = "Oil 4";
					break;
				case 3:
					strRet = "Oil 6";
					break;
				case 4:
					strRet = "Propane";
					break;
				case 5:
					strRet = "Coal";
					break;
				case 6:
					strRet = "Wood";
					break;
				case 7:
					strRet = "Kerosene";
					break;
				case 8:
					strRet = "Bagasse";
					break;
				case 9:
					strRet = "Digester";
					break;
				default:
					strRet = "Natural Gas";
					break;
			}

			return strRet;
		}

		// Common Code
		public static string FMT_COnA_PPM = "0";
		/// <summary>
		/// These are .NET custom numeric formats: 0 rounds to a whole number, 0.0 to one decimal
		/// and 0.000 to three.
		/// </summary>
		public static string FMT_COHI_PPM = "0";
		public static string FMT_NO_PPM = "0";
		public static string FMT_NO2_PPM = "0";
		public static string FMT_SO2_PPM = "0";
		public static string FMT_COLO_PPM = "0";
		public static string FMT_NO_TEMP = "0.0";
		public static string FMT_T_STACK = "0";
		public static string FMT_T_AIR = "0.0";
		public static string FMT_I_PUMP = "0.000";
		public static string FMT_T_COMP = "0.0";
		public static string FMT_V_BATT = "0.000";
		public static string FMT_O2 = "0.0";
		/// <summary>
		/// Two-entry arrays are indexed by unit. FormatPressure uses index 1 for Pascals, and
		/// FormatPollution and FormatPollutionNOX use index 1 for lb/MBtu.
		/// </summary>
		public static string[] FMT_PRESSURE = { "0.00", "0" };
		public static string FMT_FLOW = "0.00";
		public static string FMT_DELTA_T = "0.0";
		public static string FMT_CO_O2 = "0";
		public static string FMT_SO2_O2 = "0";
		public static string FMT_NO_O2 = "0";
		public static string FMT_NO2_O2 = "0";
		public static string FMT_NOX_O2 = "0";
		public static string FMT_COO2Ref = "{0}";
		public static string FMT_SO2O2Ref = "{0}";
		public static string FMT_NOxO2Ref = "{0}";
		public static string[] FMT_POL_CO = { "0", "0.00" };
		public static string[] FMT_POL_NO = { "0", "0.00" };
		public static string[] FMT_POL_NO2 = { "0", "0.00" };
		public static string[] FMT_POL_NOX = { "0", "0.00" };
		public static string[] FMT_POL_SO2 = { "0", "0.00" };

		/// <summary>
		/// Used in place of the plain arrays when a ppm value is at or below 50. They add one
		/// decimal in ppm and keep two decimals at index 1.
		/// </summary>
		public static string[] FMT_POL_NO_50ppm = { "0.0", "0.00" };
		public static string[] FMT_POL_NO2_50ppm = { "0.0", "0.00" };
		public static string[] FMT_POL_NOX_50ppm = { "0.0", "0.00" };

		public static string FMT_SMOKE_AVG = "0";
		public static string FMT_BOILER_TEMP = "0";
		public static string FMT_CO2_MAX = "0.0";
		public static string FMT_ZALTERO_CO2 = "0.0";
		public static string FMT_ZALTERO_EA = "0.0";
		public static string FMT_ZALTERO_EFF = "0.0";
		public static string FMT_SIEG_CO2 = "0.0";
		public static string FMT_SIEG_CORefToCO2 = "0.0000";
		public static string FMT_SIEG_ETA = "0.0";
		public static string FMT_SIEG_EFF = "0.0";
		public static string FMT_SIEG_LAMBDA = "0.00";
		public static string FMT_SIEG_QA = "0.0";

		public static string FMT_TEST_TIME = "0";

		// 8-bit Equipment
		public static string FMT_8BIT_O2 = "0.0";
		public static string FMT_8BIT_EFF = "0.0";
		public static string FMT_8BIT_CO2 = "0.0";
		public static string FMT_8BIT_T_STACK = "0";
		public static string FMT_8BIT_T_AIR = "0.0";
		public static string FMT_8BIT_EA = "0.0";
		public static string FMT_8BIT_PRESSURE = "0.00";
		public static string FMT_8BIT_VBATT = "0.000";
		public static string FMT_8BIT_NO_TEMP = "0.0";

		public static string FMT_8BIT_PPM_CO = "0";
		public static string FMT_8BIT_CO_O2 = "0";
		public static string FMT_8BIT_PPM_NO = "0";
		public static string FMT_8BIT_NO_O2 = "0";
		public static string FMT_8BIT_PPM_NO2 = "0";
		public static string FMT_8BIT_NO2_O2 = "0";
		public static string FMT_8BIT_PPM_NOX = "0";
		public static string FMT_8BIT_NOX_O2 = "0";
		public static string FMT_8BIT_PPM_SO2 = "0";
		public static string FMT_8BIT_SO2_O2 = "0";

		/// <summary>
		/// Placeholders that FormatReading prints instead of a number for non-good statuses.
		/// OilDerive also uses the bad/absent one directly.
		/// </summary>
		public static string FORMAT_BAD_ABSENT = "***";
		public static string FORMAT_OVERRANGE = "XXX";
		public static string FORMAT_CANT_CALC = "---";
		public static string FORMAT_UNKNOWN = "???";

		public static string FORMAT_NOT_AVAILABLE = "N/A";

		/// <summary>
		/// Passed to ConvertPollution as each gas's molecular weight when converting from ppm.
		/// </summary>
		public static int MOLECULAR_WEIGHT_CO = 28;
		public static int MOLECULAR_WEIGHT_NO = 46;
		public static int MOLECULAR_WEIGHT_NO2 = 46;
		public static int MOLECULAR_WEIGHT_SO2 = 64;
	}

	/// <summary>
	/// Holder of device details with public fields and no validation.
	/// </summary>
	public class InstrumentInformation
	{
		public ModelClass devModelClass;
		public OperatingMode devOperatingMode;
		public ushort maxReceiveBufferSize;
		public ushort maxTransmitBufferSize;
		public string devVersion;
		public byte[] devSupportedCommands;

		public InstrumentInformation()
		{
		}

		/// <summary>
		/// Allocates the supported-command buffer at the given length, all zero bytes; the
		/// parameterless constructor leaves it null. A negative count throws OverflowException.
		/// </summary>
		public InstrumentInformation(int numCmds)
		{
			devSupportedCommands = new byte[numCmds];
		}
	}
}
