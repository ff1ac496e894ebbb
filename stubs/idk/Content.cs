// Stand-in for the AquaLogic portal's remote API (Plumtree.Remote.PRC.Content, idk.dll): the publisher's content items, a card's published file (publisher.pcsdirectory).
using System;
using System.IO;
using Plumtree.Remote.PRC.Content.Item;
using Plumtree.Remote.PRC.Content.Property;

namespace Plumtree.Remote.PRC.Content
{
	public interface IContentFactory
	{
		IContentItemManager GetContentItemManager();
	}

	internal class ContentFactory : IContentFactory, IContentItemManager
	{
		public IContentItemManager GetContentItemManager() { return this; }

		// the item published as the card whose document location has this unique id (ptcards.ptc_unique); null if none
		public IContentItem GetContentItem(string uuid)
		{
			object url = Db.Value("SELECT d.publishedtransferurl FROM publisher.pcsdirectory d JOIN portal.ptcards c ON c.objectid = d.cardid WHERE c.ptc_unique = @p0", uuid);
			return url == null ? null : new ContentItem((string)url);
		}
	}

	// a published item has one property, its file
	internal class ContentItem : IContentItem, IBaseProperty
	{
		private readonly string _url;

		internal ContentItem(string url) { _url = url; }

		public string Name { get { return "File"; } }
		public IBaseProperty[] GetAllProperties() { return new IBaseProperty[] { this }; }
		public Stream GetFilePropertyValue(IBaseProperty property) { return File.OpenRead(new Uri(_url).LocalPath); }
	}
}

namespace Plumtree.Remote.PRC.Content.Item
{
	public interface IContentItemManager
	{
		IContentItem GetContentItem(string uuid);
	}

	public interface IContentItem
	{
		IBaseProperty[] GetAllProperties();
		Stream GetFilePropertyValue(IBaseProperty property);
	}
}

namespace Plumtree.Remote.PRC.Content.Property
{
	public interface IBaseProperty
	{
		string Name { get; }
	}
}
