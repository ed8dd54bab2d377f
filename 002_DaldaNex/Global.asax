<%@ Application Language="C#" Inherits="DaldaNex.Global" %>
