/// <summary>
/// A toggle whose value change switches the stage music to its index.
/// </summary>
public class MusicItem :ToggleItem{

    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        StageUI.Instance.ChangeMusic(index);
        
    }
}
