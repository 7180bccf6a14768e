/// <summary>
/// Months from JANUARY through DECEMBER, implicitly numbered 0 to 11.
/// </summary>
public enum AndroidMonth {
	JANUARY,
	FEBRUARY,  
	MARCH,
	APRIL,
	MAY,
	JUNE,  
	JULY,
	AUGUST,
	SEPTEMBER, 
	OCTOBER,
	NOVEMBER,
	DECEMBER 
}
