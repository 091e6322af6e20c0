/*
 * Paged tutorial screen with a Next button at the bottom centre. The constructor calls AddPages,
 * where subclasses fill Pages through AddPage, and then shows page 0. ShowNextPage moves forward
 * until the last page. Hiding or showing the screen toggles every child except the pages, whose
 * visibility only ShowPage controls.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
	public abstract class BaseTutorialScreen<GAME> : BaseScreen<GAME> 
        where GAME : PhysicsGame
    {
    	private GAME _game;

        /// <summary>
        /// Count kept for subclasses. It isn't read or written here.
        /// </summary>
        protected long PausedForInputTimeCount { get; set; }

        public BaseTutorialScreen(GAME game, AnchorPointEnum anchor, UIControl parent, AnchorPointEnum? origin = null, Vector2? topLeftMargin = null, Vector2? bottomRightMargin = null, Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
            CurrentPageIndex = 0;
        	_game = game;

			NextButton = new Button(game, AnchorPointEnum.BottomCenter, game.Content.Load<Texture2D>("Buttons/forward"), this, null, new Vector2(0, 10));
            Children.Add(NextButton);

            // AddPages and Pages run from this base constructor, before the subclass constructor
            // body. Pages must therefore already return an array of the right length, for example
            // from a field initialiser.
            AddPages();
            ShowPage(CurrentPageIndex);
        }

        public override bool IsHidden
        {
            get
            {
                return base.IsHidden;
            }
            set
            {
                base.IsHidden = value;
                // Pages are left out so showing the screen doesn't reveal every page at once. Each
                // page keeps the state ShowPage gave it.
                foreach (var otherControlsWhichShouldShowAtStart in Children.Where(c=>!Pages.Contains(c)))
                {
                    otherControlsWhichShouldShowAtStart.IsHidden = value;
                }
            }
        }

	    protected abstract void AddPages();

        protected abstract SpriteFont NormalFont { get; }

        public abstract Panel[] Pages { get; }

	    /// <summary>
	    /// Fills slot index with a hidden panel holding one label at (0, −320). The index must be
	    /// below Pages.Length.
	    /// </summary>
	    protected virtual void AddPage(int index, string line1)
        {
            var baseOffset = new Vector2(0, -320);

            Pages[index] = new Panel(this);

	        AddLabelToPage(line1, Pages[index], baseOffset);

			Pages[index].IsHidden = true;
            Children.Add(Pages[index]);
        }

	    protected virtual void AddLabelToPage(string text, Panel page, Vector2 tipTextOffset)
	    {
		    // The label hangs from the page's bottom centre by its own centre, shifted by
		    // tipTextOffset.
		    page.Children.Add(new TextLabel(_game, AnchorPointEnum.BottomCenter, NormalFont, text, Color.White, page, UIControl.AnchorPointEnum.Center, null, tipTextOffset));
	    }

        protected virtual void ShowPage(int index)
        {
            for (int pageIndex = 0; pageIndex < Pages.Length; pageIndex++)
            {
                // Every page except index is hidden. An index outside the array hides them all,
                // yet CurrentPageIndex is still set to it.
                Pages[pageIndex].IsHidden = index != pageIndex;
            }
            CurrentPageIndex = index;
        }

		public bool IsAtLastPage
		{
			// With zero pages this compares against −1, so it is false at index 0.
			get { return CurrentPageIndex == Pages.Length - 1; }
		}

        public bool ShowNextPage()
        {
            if (IsAtLastPage)
            {
                return false;
            }

            // The index is advanced before showing. With 3 pages, index 1 moves to 2 and returns
            // true, and the next call returns false.
            ShowPage(++CurrentPageIndex);
            return true;
        }

        public int CurrentPageIndex { get; protected set; }
        public Button NextButton { get; private set; }

    	public void Reset()
    	{
			// Only resets the index. The visible page doesn't change until ShowPage is called.
			CurrentPageIndex = 0;
    	}
    }
}
