// Stand-in for NGUI's UIScrollBar: a slider whose scrollValue is its value.
public class UIScrollBar : UISlider
{
	public float scrollValue
	{
		get { return value; }
		set { this.value = value; }
	}
}
