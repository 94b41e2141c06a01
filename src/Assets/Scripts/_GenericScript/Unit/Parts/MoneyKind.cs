/// <summary> 부품 가격의 화폐 종류 </summary>
public enum MoneyKind
{
    Sherrayn,
    TechnicalPoint,
}
