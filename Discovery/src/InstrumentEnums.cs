/*
 * Declares the enumerations for instrument units, periods, sensors, reading states and display
 * settings. Members without an explicit value are numbered from zero in declaration order, so
 * inserting or reordering a member changes the numbers of every member after it.
 */
using System.Management;
using System.Net.Sockets;

namespace Discovery
{
	public enum PollutionUnits : byte
	{
		PartsPerMillion,
		PoundsPerMegaBTU,
		MilligramsPerCubicMeter,
		GramsPerGigaJoule
	}

	public enum PostPurgePeriods : byte
	{
		None,
		FiveSeconds,
		OneMinute,
		FiveMinutes,
		TenMinutes
	}

	public enum PressureTypes : byte
	{
		DiffAcrossHeatExch,
		DraftReading,
		DiffPressure
	}

	public enum PressureUnits : byte
	{
		InchesOfWaterColumn,
		Millibars,
		Pascals,
		HeptoPascals,
		MMH20,
		InchesOfMercury,
		KiloPascals
	}

	public enum ProcessorClass : byte
	{
		NXPLPC23xx,
		STM32F10x,
		M25PExx
	}

	public enum ReadingStatus : byte
	{
		RS_GOOD,
		RS_BAD,
		RS_ABSENT,
		RS_OVERRANGE,
		RS_CANT_CALC,
		RS_UNKNOWN
	}

	public enum SensorProtectLimit : byte
	{
		Limit100Percent,
		Limit75Percent,
		Limit50Percent,
		/// <summary>
		/// This is 255, the largest byte value, set well apart from the three limits, which are
		/// numbered 0 to 2.
		/// </summary>
		DO_NOT_CHANGE_LIMIT = 255
	}

	public enum SensorProtectSensor : byte
	{
		CO,
		NO,
		NO2,
		SO2
	}

	/// <summary>
	/// This enum is backed by uint rather than byte; SettingCount is 0 and UNKNOWN, the last
	/// member, is 12.
	/// </summary>
	public enum SettingCountList : uint
	{
		SettingCount,
		ZoomLevels,
		Fuels,
		Languages,
		RunHoldFormats,
		PressureUnits,
		CalibRemPeriods,
		TemperatureUnits,
		PollutionUnits,
		RunHoldSlots,
		PostPurgePeriods,
		InactivityPeriods,
		UNKNOWN
	}

	public enum StreamingState : byte
	{
		InActive,
		IsActive,
		CmdError
	}

	public enum TemperatureTypes : byte
	{
		DiffAcrossHeatExch,
		DiffTemperature
	}

	public enum TemperatureUnits : byte
	{
		Celsius,
		Fahrenheit
	}

	/// <summary>
	/// This enum is also uint-backed, so On is 0, SamplePump is 1 and PurgePump is 2.
	/// </summary>
	public enum TimeMeterTypes : uint
	{
		On,
		SamplePump,
		PurgePump
	}

	public enum ZoomLevels : byte
	{
		Standard,
		Zoom2x,
		Zoom3x
	}
}
