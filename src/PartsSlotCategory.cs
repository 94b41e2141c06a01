/// <summary>
/// 부품 슬롯의 종류. None 인 슬롯은 부품 아이콘을 만들지 않고, Booster 슬롯 부품의 부스터 이미지는 이동에 쓰인다.
/// </summary>
public enum PartsSlotCategory {
	None,
	Booster
}
