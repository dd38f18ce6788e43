// Stand-in for the NGUI interface kit: a slider keeps its value.
public class UISlider : UIWidget
{
	public float value;
}
