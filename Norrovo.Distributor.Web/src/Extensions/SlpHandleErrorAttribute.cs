/*
 * Turns an exception of the configured type into an error ResponseMessage and a view result. When
 * ModelType is set, it first rebuilds the model from the posted form so the view can show the
 * user's input again.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Web.Mvc;


namespace  Norrovo.Distributor.Web.Extensions
{
	public class SlpHandleErrorAttribute : HandleErrorAttribute
	{
		public Type ModelType { get; set; }
		public Type ResourceType { get; set; }
		public string ResourceKey { get; set; }

		public override void OnException(ExceptionContext filterContext) {
			// ExceptionType is inherited from HandleErrorAttribute. Exceptions that are already
			// handled or do not match are left to other filters.
			if (filterContext.ExceptionHandled || !ExceptionType.IsInstanceOfType(filterContext.Exception))
				return;

			//bind model from the posted form and add to ViewData
			ViewDataDictionary viewData = null;
			if (ModelType != null) {
				var binder = new DefaultModelBinder();
				// With FallbackToEmptyPrefix, form fields prefixed with the type's full name are
				// tried first, then unprefixed names. A BindAttribute with no lists allows every
				// property.
				var bindingContext = new ModelBindingContext {
					FallbackToEmptyPrefix = true,
					ModelMetadata = new DataAnnotationsModelMetadataProvider().GetMetadataForType(null, ModelType),
					PropertyFilter = new BindAttribute().IsPropertyAllowed,
					ModelName = ModelType.ToString(),
					ValueProvider = new FormCollection(filterContext.HttpContext.Request.Form)
				};
				var model = binder.BindModel(filterContext.Controller.ControllerContext, bindingContext);
				viewData = new ViewDataDictionary(model);
			}

			//resolve user message.
			var exceptionMessage = filterContext.Exception.Message;

			// Only a type with a public static ResourceManager property, such as a generated
			// resource class, can replace the exception text.
			if (ResourceType != null && !string.IsNullOrEmpty(ResourceKey)) {
				var rm =
					ResourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public)
						.GetValue(null, null)
						as ResourceManager;
				if (rm != null)
					exceptionMessage = rm.GetString(ResourceKey);
			}

			filterContext.Controller.ResponseMessageError(exceptionMessage);
			filterContext.Result = new ViewResult {
				ViewName = View,
				MasterName = Master,
				ViewData = viewData,
				TempData = filterContext.Controller.TempData
			};

			//clear response message and setting this flag, so that exception doesn't halt IIS.
			filterContext.ExceptionHandled = true;
			// Discards any output written before the exception. TrySkipIisCustomErrors stops IIS
			// from replacing this response with its own error page.
			filterContext.HttpContext.Response.Clear();
			filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;
		}
	}
}
