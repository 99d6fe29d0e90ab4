/// <summary>
/// Contract for a view that shows, shows with progress, hides, and accepts progress updates.
/// </summary>
public interface IViewer
{
	void show();

	void showWithProgress();

	void hide();

	void progress(float p);
}
