/// <summary>
/// Twelve months numbered from zero, so JANUARY is 0 and DECEMBER is 11.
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
    DECEMBER, 
}
