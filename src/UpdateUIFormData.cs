/// <summary>
/// Payload of UFGameEvent.UI_UpdateFormContent. The event reaches every listening form, and each
/// form takes only the data whose uiFormName is its own; content is cast back by that form.
/// </summary>
public class UpdateUIFormData
{
    public UIFormName uiFormName;
    public UIFormEvent uiFormEvent;
    public object content;

    public UpdateUIFormData()
    {
    }

    public UpdateUIFormData(UIFormName uiFormName, UIFormEvent uiFormEvent, object content)
    {
        this.uiFormName = uiFormName;
        this.uiFormEvent = uiFormEvent;
        this.content = content;
    }
}
