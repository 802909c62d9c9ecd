namespace CYROTRA.App.Maui.ViewModel;

/// <summary>
/// The name under which the view models without their own alias read <see cref="Resource.Resource"/>.
/// </summary>
public class ResourcesVm : Resource.Resource
{
}
