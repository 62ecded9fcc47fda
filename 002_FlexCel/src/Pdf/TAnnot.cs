namespace FlexCel.Pdf
{
    #region TLinkAnnot
    /// <summary>
    /// Link annotation whose URI action is written as a separate indirect object directly after the
    /// annotation dictionary.
    /// </summary>
    internal class TLinkAnnot: TAnnot
    {
        private string FURL;
        private int ActionId;

        internal TLinkAnnot(float ax1, float ay1, float aWidth, float aHeight, string URL):
            base(ax1, ay1, aWidth, aHeight)
        {
            // Encoding.ASCII turns every non-ASCII character into '?', so the URL must already be
            // ASCII (for example percent-encoded) to survive. The bytes are passed through
            // EscapeString before being wrapped in the string delimiters.
            byte[] bInfo = TPdfStringRecord.EscapeString(System.Text.Encoding.ASCII.GetBytes(URL));
            FURL = TPdfTokens.GetString(TPdfToken.OpenString) + System.Text.Encoding.ASCII.GetString(bInfo, 0, bInfo.Length) + TPdfTokens.GetString(TPdfToken.CloseString);
        }


        /// <summary>
        /// Reserves the action's object number before SaveToStream runs. The annotation dictionary
        /// refers to ActionId, so calling SaveToStream without GetId first would reference object
        /// 0.
        /// </summary>
        internal override int GetId(TPdfStream DataStream, TXRefSection XRef)
        {
            base.GetId (DataStream, XRef);
            ActionId = XRef.GetNewObject(DataStream);
            return FId;
        }

        internal override void SaveToStream(TPdfStream DataStream, TXRefSection XRef)
        {
            BeginSaveToStream(DataStream, XRef);
            TDictionaryRecord.SaveKey(DataStream, TPdfToken.SubtypeName, TPdfTokens.GetString(TPdfToken.LinkName));
            TDictionaryRecord.SaveKey(DataStream, TPdfToken.AName, TIndirectRecord.GetCallObj(ActionId));
            TDictionaryRecord.SaveKey(DataStream, TPdfToken.BorderName, TPdfTokens.GetString(TPdfToken.Border0));
            TAnnot.EndSaveToStream(DataStream, XRef);

            // The action is written only after the annotation dictionary is closed, so the two
            // indirect objects follow each other and never nest.
            SaveAction(DataStream, XRef);
        }

		private void SaveAction(TPdfStream DataStream, TXRefSection XRef)
		{
			// Records the offset before the header so the xref entry points at the start of the
			// action object.
			XRef.SetObjectOffset(ActionId, DataStream);
			TIndirectRecord.SaveHeader(DataStream, ActionId);
			TDictionaryRecord.BeginDictionary(DataStream);
			// InvariantCulture keeps the formatted action text independent of the machine's
			// culture settings.
			TPdfBaseRecord.Write(DataStream, string.Format(System.Globalization.CultureInfo.InvariantCulture, TPdfTokens.GetString(TPdfToken.LinkData), FURL));
			TDictionaryRecord.EndDictionary(DataStream);
			TIndirectRecord.SaveTrailer(DataStream);
		}

    }
    #endregion

    #region TCommentAnnot
    /// <summary>
    /// Note annotation whose subtype, icon, opacity and interior colour come from
    /// TPdfCommentProperties.
    /// </summary>
    internal class TCommentAnnot : TAnnot
    {
        private string FComment;
        private TPdfCommentProperties FCommentProperties;

        internal TCommentAnnot(float ax1, float ay1, float aWidth, float aHeight, string aComment, TPdfCommentProperties aCommentProperties) : base(ax1, ay1, aWidth, aHeight)
        {
            FComment = aComment;
            FCommentProperties = aCommentProperties;        
        }

        /// <summary>
        /// Reserves only the annotation's own object, since a note has no extra action object.
        /// </summary>
        internal override int GetId(TPdfStream DataStream, TXRefSection XRef)
        {
            base.GetId(DataStream, XRef);
            return FId;
        }

        internal override void SaveToStream(TPdfStream DataStream, TXRefSection XRef)
        {
            BeginSaveToStream(DataStream, XRef);
			// PDF names come straight from the enum member names, so renaming a TPdfCommentType or
			// TPdfCommentIcon member changes the written PDF.
			TDictionaryRecord.SaveKey(DataStream, TPdfToken.SubtypeName, ("/" + FCommentProperties.CommentType.ToString()));
            TDictionaryRecord.SaveUnicodeKey(DataStream, TPdfToken.ContentsName, FComment);
			TDictionaryRecord.SaveKey(DataStream, TPdfToken.NameName, ("/" + FCommentProperties.Icon.ToString()));
            // Opacity is written as given, with no clamping to 0..1 here.
            TDictionaryRecord.SaveKey(DataStream, TPdfToken.CAName, PdfConv.DoubleToString(FCommentProperties.Opacity));
            
            // Text notes get no IC entry, and every other type gets an interior colour.
            if (FCommentProperties.CommentType != TPdfCommentType.Text)
            {
                System.Drawing.Color c = FCommentProperties.BackgroundColor;
                
				// Each channel is scaled from 0..255 to 0..1 and alpha is ignored. For example
				// R=255, G=128, B=0 gives [1 0.502 0] (G about 0.502).
				string s = TPdfTokens.GetString(TPdfToken.OpenArray) + PdfConv.CoordsToString((double)c.R / 255) + " " + PdfConv.CoordsToString((double)c.G / 255) + " " + PdfConv.CoordsToString((double)c.B / 255) + TPdfTokens.GetString(TPdfToken.CloseArray);
                TDictionaryRecord.SaveKey(DataStream, TPdfToken.ICName, s);
            }

            
            TAnnot.EndSaveToStream(DataStream, XRef);
        }
    }
    #endregion
    #region Properties

	/// <summary>
	/// Describes document properties.
	/// </summary>
	public class TPdfProperties
	{
        private string FTitle;
        private string FAuthor;
        private string FSubject;
        private string FKeywords;
        private string FCreator;

		/// <summary>
		/// Creates a new PDF properties structure with all fields set to their default value.
		/// </summary>
		public TPdfProperties()
		{
		}

		/// <summary>
		/// Creates a new PDF properties structure.
		/// </summary>
		/// <param name="aTitle">PDF <see cref="Title">Title</see>.</param>
		/// <param name="aAuthor">PDF <see cref="Author">Author</see>.</param>
		/// <param name="aSubject">PDF <see cref="Subject">Subject</see>.</param>
		/// <param name="aKeywords">PDF <see cref="Keywords">Keywords</see>.</param>
		/// <param name="aCreator">PDF <see cref="Creator">Creator</see>.</param>
        public TPdfProperties(string aTitle, string aAuthor, string aSubject, string aKeywords, string aCreator)
        {
            FTitle = aTitle;
            FAuthor = aAuthor;
            FSubject = aSubject;
            FKeywords = aKeywords;
            FCreator = aCreator;
        }

		/// <summary>
		/// PDF title.
		/// </summary>
        public string Title
        {
            get {return FTitle;}
            set {FTitle = value;}
        }

		/// <summary>
		/// PDF author.
		/// </summary>
        public string Author
        {
            get {return FAuthor;}
            set {FAuthor = value;}
        }

		/// <summary>
		/// PDF subject.
		/// </summary>
        public string Subject
        {
            get {return FSubject;}
            set {FSubject = value;}
        }

		/// <summary>
		/// String with keywords for the PDF file.
		/// </summary>
        public string Keywords
        {
            get {return FKeywords;}
            set {FKeywords = value;}
        }

		/// <summary>
		/// The program that creates the PDF.
		/// </summary>
        public string Creator
        {
            get {return FCreator;}
            set {FCreator = value;}
        }
    }

    /// <summary>
    /// Describes the look of an embedded comment in a PDF file.
    /// </summary>
    public class TPdfCommentProperties
    {
        private TPdfCommentType FCommentType;
        private TPdfCommentIcon FIcon;
        private float FOpacity;
        private System.Drawing.Color FBackgroundColor;
        private System.Drawing.Color FLineColor;

		/// <summary>
		/// Creates a new PDF comment structure.
		/// </summary>
		/// <param name="aCommentType">PDF annotation type. <see cref="CommentType">CommentType</see> for values.</param>
		/// <param name="aIcon">PDF icon to show the annotation. (<see cref="Icon">Icon</see>)</param>
		/// <param name="aOpacity">PDF annotation opacity.</param>
		/// <param name="aBackgroundColor">PDF annotation background color.</param>
		/// <param name="aLineColor">Color of the line in the annotation.</param>
        public TPdfCommentProperties(TPdfCommentType aCommentType, TPdfCommentIcon aIcon, float aOpacity, System.Drawing.Color aBackgroundColor, System.Drawing.Color aLineColor)
        {
            FCommentType = aCommentType;
            FIcon = aIcon;
            FOpacity = aOpacity;
            FBackgroundColor = aBackgroundColor;
            FLineColor = aLineColor;
        }

        /// <summary>
        /// Copies a PDF comment properties structure.
        /// </summary>
        /// <param name="aProps">The source comment to copy.</param>
        public TPdfCommentProperties(TPdfCommentProperties aProps)
        {
            FCommentType = aProps.CommentType;
            FIcon = aProps.Icon;
            FOpacity = aProps.Opacity;
            FBackgroundColor = aProps.BackgroundColor;
            FLineColor = aProps.LineColor;
        }

		/// <summary>
		/// PDF annotation type.
		/// </summary>
        public TPdfCommentType CommentType
        {
            get {return FCommentType;}
            set {FCommentType = value;}
        }

		/// <summary>
		/// PDF icon to show the annotation.
		/// </summary>
        public TPdfCommentIcon Icon
        {
            get {return FIcon;}
            set {FIcon = value;}
        }

		/// <summary>
		/// PDF annotation opacity.
		/// </summary>
        public float Opacity
        {
            get {return FOpacity;}
            set {FOpacity = value;}
        }

		/// <summary>
		/// PDF annotation background color.
		/// </summary>
        public System.Drawing.Color BackgroundColor
        {
            get {return FBackgroundColor;}
            set {FBackgroundColor = value;}
        }

		/// <summary>
		/// Color of the line in the annotation.
		/// </summary>
        public System.Drawing.Color LineColor
        {
            get {return FLineColor;}
            set {FLineColor = value;}
        }


    }

    #endregion
}
