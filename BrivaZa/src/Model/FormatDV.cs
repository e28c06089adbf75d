using Discovery;

namespace BrivaZa.Model
{
	partial class FormatDV
	{
		/// <summary>
		/// Litres taken by one mole of gas at 0 °C and 1 atm.
		/// </summary>
		private const float MOLAR_VOLUME = 22.4f;

		/// <summary>
		/// O2 percentage of fresh air, the reference of the per-energy units.
		/// </summary>
		private const float AIR_O2 = 20.9f;

		/// <summary>
		/// Converts a gas reading in ppm to the selected unit. mg/m3 follows from the molecular
		/// weight; lb/MBtu and g/GJ are also referenced to 0% O2 and scaled by the fuel's
		/// coefficient. At or above the highest O2 of combustion no such reference exists, so a
		/// reading that was read becomes "can't calculate".
		/// </summary>
		public static float ConvertPollution(float fGasConcPPM, ref ReadingStatus eStatus, PollutionUnits eUnits,
			float fMolecularWeight, PCA400DerivedValues dv)
		{
			switch (eUnits)
			{
				case PollutionUnits.MilligramsPerCubicMeter:
					return fGasConcPPM * fMolecularWeight / MOLAR_VOLUME;

				case PollutionUnits.PoundsPerMegaBTU:
				case PollutionUnits.GramsPerGigaJoule:
					if (dv.O2 >= GetMaxCombustionO2(dv.JalnolixEquations))
					{
						if (StatusNotBadOrAbsent(eStatus))
						{
							eStatus = ReadingStatus.RS_CANT_CALC;
						}
						return 0f;
					}
					float fCoef;
					if (dv.JalnolixEquations)
					{
						Fuel_Zaltero fuel = new Fuel_Zaltero(dv.FuelCoef.Data);
						fCoef = (eUnits == PollutionUnits.PoundsPerMegaBTU) ? fuel.CoefMBTU : fuel.CoefGJ;
					}
					else
					{
						Fuel_Sieg fuel = new Fuel_Sieg(dv.FuelCoef.Data);
						fCoef = (eUnits == PollutionUnits.PoundsPerMegaBTU) ? fuel.CoefMBTU : fuel.CoefGJ;
					}
					return fGasConcPPM * fMolecularWeight * fCoef * AIR_O2 / (AIR_O2 - dv.O2);

				default:
					return fGasConcPPM;
			}
		}
	}
}
