public class UISlider : UIWidget { public float value; }
