<%@ WebService Language="C#" Class="SecReport.WebService.SecReportWS, SecReportWebService" %>
