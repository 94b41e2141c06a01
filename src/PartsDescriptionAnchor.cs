/// <summary>
/// 부품 아이콘 옆에 부품 설명을 표시할 위치. (PartIconUI)
/// </summary>
public enum PartsDescriptionAnchor {
	Left,
	Right,
	BottomLeft,
	BottomRight
}
